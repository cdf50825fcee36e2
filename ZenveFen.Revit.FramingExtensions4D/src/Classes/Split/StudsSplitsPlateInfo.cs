/*
 * Carries why a plate split happens, whether it is at the start, and its frame-end or auto-split
 * data; both data references start null.
 */
using ZenveFen.Revit.FramingExtensions4D.Classes.Split.PlateSplitFromFrameEnds;

namespace ZenveFen.Revit.FramingExtensions4D.Classes.Split
{
    public class StudsSplitsPlateInfo
    {
        public StudsSplitsPlateInfo()
        {

        }

        public SplitReasons SplitReason { get; set;}

        public bool SplitsAtStart { get; set; }

        public FrameJoinSplitData FrameEndSplitData { get; set; }

        public AutoSplitPlateData AutoPlateSplitData { get; set; }
    }
}
