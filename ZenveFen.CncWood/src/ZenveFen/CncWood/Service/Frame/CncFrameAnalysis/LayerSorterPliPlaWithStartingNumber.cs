/*
 * Numbers layers around the first main layer that has elements, which gets 0. Layers before it are
 * walked toward index 0 and then layers after it, with exterior-from-core layers counting up from
 * StartingNrExterior and the others from StartingNrInterior, both counters carrying on across the
 * two sides. E.g. with defaults, [x, main, y, z] where only y is exterior-from-core gives x=1,
 * y=1, z=2. If no main layer has elements, indexing at -1 throws and the catch returns the list
 * unchanged.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Autodesk.Revit.DB;
using Ac.Mui;
using System.Windows.Forms;
using ZenveFen.ElementExtentions;
using ZenveFen.Revit.Extentions.Utilities;
using ZenveFen.Utilities;
using ZenveFen.CncWood.Service.Frame.LayeredFrame;

namespace ZenveFen.CncWood.Service.Frame.CncFrameAnalysis
{
	public class LayerSorterPliPlaWithStartingNumber : ILayerSorter
	{
		public int StartingNrInterior { get; set; } = 1;
		public int StartingNrExterior { get; set; } = 1;


		public DocumentContainer DocH { get; set; }

		public List<FrameLayerM> SortLayers(List<FrameLayerM> layers)
		{
			try
			{

				int currentIntNr = StartingNrExterior;
				int currentExtNr = StartingNrInterior;

				int nr = layers.FindIndex(x => x.IsMain && !x.LayerElements.IsNullOrEmptyIList());

				layers[nr].LayerIndex = 0;
				if (nr > 0)
				{
					for (int i = nr - 1; i >= 0; i--)
					{
						layers[i].LayerIndex = layers[i].CompoundLayerStructureInfo.IsExteriorFromCore
							? currentIntNr
							: currentExtNr;
						if (layers[i].CompoundLayerStructureInfo.IsExteriorFromCore) currentIntNr++;
						else currentExtNr++;
					}
				}

				if (nr + 1 <= layers.Count)
				{
					for (int i = nr + 1; i < layers.Count; i++)
					{
						layers[i].LayerIndex = layers[i].CompoundLayerStructureInfo.IsExteriorFromCore
							? currentIntNr
							: currentExtNr;
						if (layers[i].CompoundLayerStructureInfo.IsExteriorFromCore) currentIntNr++;
						else currentExtNr++;
					}
				}

				if (nr > 10 || currentIntNr > 10)
				{
					MessageBoxUtilities.ShowMessage(Localization.GetString("messageLayersCountExitsBounds"), MessageBoxIcon.Warning, true, false);
				}
			}
			catch (System.Exception)
			{

			}

			return layers;
		}

	}
}
