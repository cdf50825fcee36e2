/*
 * Leaves the layers in their given order and keeps their existing LayerIndex values, returning the
 * same list instance it receives.
 */
using System.Collections.Generic;
using Autodesk.Revit.DB;
using ZenveFen.ElementExtentions;
using ZenveFen.Utilities;
using ZenveFen.CncWood.Service.Frame.LayeredFrame;

namespace ZenveFen.CncWood.Service.Frame.CncFrameAnalysis
{
	public class LayerSorterVoid:ILayerSorter
	{
		public DocumentContainer DocH { get; set; }

		public List<FrameLayerM> SortLayers(List<FrameLayerM> layers)
		{
			return layers;
		}
	}
}
