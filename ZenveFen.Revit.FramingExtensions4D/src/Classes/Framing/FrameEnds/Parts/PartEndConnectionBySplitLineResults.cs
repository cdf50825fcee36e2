/*
 * Carries the start and end join types detected from a part's split lines; WallJoinType.ALL, the
 * default for both, means no split-line end was found.
 */
using ZenveFen.Revit.FramingExtensions4D.FramingJoins.JoinTypes;

namespace ZenveFen.Revit.FramingExtensions4D.Classes.Framing.FrameEnds.Parts
{
    public class PartEndConnectionBySplitLineResults
    {
        public WallJoinType StartJoinType = WallJoinType.ALL;
        public WallJoinType EndJoinType = WallJoinType.ALL;
    }
}
