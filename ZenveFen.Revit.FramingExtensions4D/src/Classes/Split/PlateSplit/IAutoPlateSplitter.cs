using System.Collections.Generic;
using ZenveFen.Revit.FramingExtensions4D.Classes.Split;

namespace ZenveFen.Revit.FramingExtensions4D.Classes.Split.PlateSplit
{
    /// <summary>
    /// Works out where the plates of a frame are split so that no piece is longer than the stock length.
    /// </summary>
    public interface IAutoPlateSplitter
    {
        List<SegmentSplitInfo> CalculateAutoSplitsOfPlates();
    }
}
