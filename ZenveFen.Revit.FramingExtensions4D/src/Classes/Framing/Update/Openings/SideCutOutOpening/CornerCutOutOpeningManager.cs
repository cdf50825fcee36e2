using ZenveFen.Revit.FramingExtensions4D.Classes.DataClasses.Profile;

namespace ZenveFen.Revit.FramingExtensions4D.Classes.Framing.Update.Openings.SideCutOutOpening
{
    /// <summary>
    /// Openings cut out of a frame's corner: the plate segment at that end of the frame is cut by
    /// the opening instead of reaching the frame end, so the frame end offsets leave it alone.
    /// </summary>
    public static class CornerCutOutOpeningManager
    {
        /// <summary>Whether the segment at the frame's left end has its start cut back by an opening.</summary>
        public static bool IsMostLeftTopBottomProfileCutByCornerOpening(ProfileSegment segment)
        {
            return segment != null && segment.StartIsCuttedByOpening;
        }

        /// <summary>Whether the segment at the frame's right end has its end cut back by an opening.</summary>
        public static bool IsMostRightTopBottomProfileCutByCornerOpening(ProfileSegment segment)
        {
            return segment != null && segment.EndIsCuttedByOpening;
        }
    }
}
