/*
 * Bundles a frame's plate split records with its stud split repository. Both start non-null and
 * empty, so callers can add to them directly.
 */
using ZenveFen.Revit.FramingExtensions4D.Classes.Split.StudSplit;
using System.Collections.Generic;

namespace ZenveFen.Revit.FramingExtensions4D.Classes.Split
{
    public class FrameSplits
    {
        public List<SegmentSplitInfo> Splits { get; set; } = new List<SegmentSplitInfo>();

        public StudSplitRepository StudSplits { get; set; } = new StudSplitRepository();
    }
}
