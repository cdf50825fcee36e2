/*
 * Returns a sorted list of layers for a document; the sort rule is left to each implementation.
 */
using ZenveFen.CncWood.Service.Frame.LayeredFrame;
using ZenveFen.ElementExtentions;
using System.Collections.Generic;

namespace ZenveFen.CncWood.Service.Frame.CncFrameAnalysis
{
    public interface ILayerSorter
    {
        DocumentContainer DocH { get; set; }

        List<FrameLayerM> SortLayers(List<FrameLayerM> layers);
    }
}
