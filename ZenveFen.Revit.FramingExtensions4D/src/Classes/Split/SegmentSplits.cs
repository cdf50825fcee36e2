/*
 * A list of segment split records, starting empty so callers can add without a null check.
 */
using ZenveFen.Revit.FramingExtensions4D.Classes.Split.StudSplit;
using System.Collections.Generic;

namespace ZenveFen.Revit.FramingExtensions4D.Classes.Split
{
    public class SegmentSplits
    {
        public List<SegmentSplitInfo> Splits { get; set; } = new List<SegmentSplitInfo>();
    }
}
