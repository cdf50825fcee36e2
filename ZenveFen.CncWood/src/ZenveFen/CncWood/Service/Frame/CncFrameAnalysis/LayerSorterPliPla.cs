/*
 * Numbers a host's layers outward from its core. The first main layer with main elements gets
 * index 0, and the rest are numbered by the side of the core they lie on. An optional second pass
 * counts only layers that hold main elements, and a warning appears when the numbering passes 10.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Autodesk.Revit.DB;
using ZenveFen.ElementExtentions;
using ZenveFen.Utilities;
using ZenveFen.CncWood.Service.Frame.LayeredFrame;
using ZenveFen.Revit.Extentions.Utilities;
using Ac.Mui;
using System.Windows.Forms;

namespace ZenveFen.CncWood.Service.Frame.CncFrameAnalysis
{
	public class LayerSorterPliPla : ILayerSorter
	{
		public bool NumberByHost { get; set; } = true;


		public DocumentContainer DocH { get; set; }

		public List<FrameLayerM> SortLayers(List<FrameLayerM> layers)
		{

			int nr = layers.FindIndex(x => x.IsMain && !x.LayerMainElements.IsNullOrEmptyIList());
			int currentIntNr = 1;
			int currentExtNr = nr;

			for (int i = 0; i < layers.Count; i++)
			{
				if (layers[i].IsMain && i == nr && !layers[i].LayerMainElements.IsNullOrEmptyIList())
				{
					layers[i].LayerIndex = 0;
				}
				else
				{
					// Exterior-from-core layers count up from 1 and the others count down from nr;
					// e.g. for [a, b, main, c, d] with only c and d exterior-from-core, the result
					// is a=2, b=1, main=0, c=1, d=2.
					layers[i].LayerIndex = layers[i].CompoundLayerStructureInfo.IsExteriorFromCore ? currentIntNr : currentExtNr;
					if (layers[i].CompoundLayerStructureInfo.IsExteriorFromCore) currentIntNr++;
					else currentExtNr--;
				}
			}

			if (!NumberByHost)
			{
				if (nr + 1 < layers.Count)
				{
					currentIntNr = 1;
					for (int i = nr + 1; i < layers.Count; i++)
					{
						if (!layers[i].LayerMainElements.IsNullOrEmptyIList())
						{
							layers[i].LayerIndex = currentIntNr;
							currentIntNr++;
						}
					}
				}

				if (nr - 1 >= 0)
				{
					currentExtNr = 1;
					for (int i = nr - 1; i >= 0; i--)
					{
						if (!layers[i].LayerMainElements.IsNullOrEmptyIList())
						{
							layers[i].LayerIndex = currentExtNr;
							currentExtNr++;
						}
					}
				}
			}

			if (nr > 10 || currentIntNr > 10)
			{
				MessageBoxUtilities.ShowMessage(Localization.GetString("messageLayersCountExitsBounds"), MessageBoxIcon.Warning, true, false);
			}


			return layers;
		}
	}
}
