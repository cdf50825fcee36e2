/*
 * Works out how far a header, top support header or sill runs past each side of its opening. The
 * result is a SideOffset whose trimmer part and king part add up to the final value. Headers test
 * both the opening's trimmer type and a tools setting; sills test only the trimmer type. Trimmer
 * widths come from the opening's trimmer manager, and any failure there counts as zero.
 */
using Autodesk.Revit.DB;
using ZenveFen.Revit.FramingExtensions4D.Classes.DataClasses;
using ZenveFen.Revit.FramingExtensions4D.Classes.DataClasses.Opening;
using ZenveFen.Revit.FramingExtensions4D.Classes.Mark;
using ZenveFen.Revit.FramingExtensions4D.Frame;
using ZenveFen.Revit.FramingExtensions4D.Frame.FrameElements.Opening;

namespace ZenveFen.Revit.FramingExtensions4D.Classes.Framing.Update.Openings.Joins
{
    /// <summary>
    /// How far an opening's header or sill reaches past the side of the opening: over the
    /// trimmers when they end under it (or stand on it) rather than run past it, and into the
    /// kings when headers of that kind connect to the internal kings.
    /// </summary>
    public static class HeaderStartEndDataSetter
    {
        public class SideOffset
        {
            public double TrimmersOffset { get; set; }

            public double KingsOffset { get; set; }

            /// <summary>
            /// For example, a trimmers offset of 0.125 and a kings offset of 0.25 give 0.375. A
            /// part that was never set adds 0.
            /// </summary>
            public double FinalOffset => TrimmersOffset + KingsOffset;
        }

        public static SideOffset GetSideOffsetForHeaderLeft(FrameOpening fOpening, Document doc, TotalFrame frame, StudType headerStudType)
        {
            return GetSideOffsetForHeader(fOpening, doc, frame, headerStudType, FrameSide.Left);
        }

        public static SideOffset GetSideOffsetForHeaderRight(FrameOpening fOpening, Document doc, TotalFrame frame, StudType headerStudType)
        {
            return GetSideOffsetForHeader(fOpening, doc, frame, headerStudType, FrameSide.Right);
        }

        public static SideOffset GetSideOffsetForSillLeft(FrameOpening fOpening, Document doc, TotalFrame frame)
        {
            return GetSideOffsetForSill(fOpening, FrameSide.Left);
        }

        public static SideOffset GetSideOffsetForSillRight(FrameOpening fOpening, Document doc, TotalFrame frame)
        {
            return GetSideOffsetForSill(fOpening, FrameSide.Right);
        }

        private static SideOffset GetSideOffsetForHeader(FrameOpening fOpening, Document doc, TotalFrame frame, StudType headerStudType, FrameSide side)
        {
            var result = new SideOffset();
            var trimmerType = fOpening.TrimmerStudsManager?.TrimmersType;
            // The top support header runs over the trimmers only for
            // BottomFrameToTopSupportHeader. Any other header stud type needs one of the four
            // listed trimmer types. For example, SillToHeader adds the trimmer width to a header
            // of any type other than TopSupportHeaderStud, but not to a TopSupportHeaderStud
            // header. A missing trimmer manager gives a null type, which matches none.
            var overTrimmers = headerStudType == StudType.TopSupportHeaderStud
                ? trimmerType == TrimmerType.BottomFrameToTopSupportHeader
                : trimmerType == TrimmerType.BottomFrameToHeader || trimmerType == TrimmerType.SillToHeader
                  || trimmerType == TrimmerType.SplittedSillToHeader || trimmerType == TrimmerType.HeaderToTopFrame;
            if (overTrimmers)
            {
                result.TrimmersOffset = GetTrimmersWidth(fOpening, side);
            }
            if (GLOBAL_SETTINGS.IsConnectHeadersToInternalKing(frame.CommonWallFrameInfo.ToolsSettings, headerStudType))
            {
                // The king part is added on top of any trimmer part, so a header can carry both.
                result.KingsOffset = fOpening.GetKingPassTrough(doc, side, headerStudType, frame);
            }
            return result;
        }

        private static SideOffset GetSideOffsetForSill(FrameOpening fOpening, FrameSide side)
        {
            var result = new SideOffset();
            var trimmerType = fOpening.TrimmerStudsManager?.TrimmersType;
            // Only these four trimmer types extend the sill. SplittedSillToHeader, which the
            // header test accepts, is not among them.
            if (trimmerType == TrimmerType.BottomFrameToSill || trimmerType == TrimmerType.SillToHeader
                || trimmerType == TrimmerType.SillToTopFrame || trimmerType == TrimmerType.SillToSplittedHeader)
            {
                result.TrimmersOffset = GetTrimmersWidth(fOpening, side);
            }
            return result;
        }

        private static double GetTrimmersWidth(FrameOpening fOpening, FrameSide side)
        {
            try
            {
                var trimmers = fOpening.TrimmerStudsManager;
                // A side with no trimmers counts as zero width, and so does any exception from the
                // manager.
                return trimmers != null && trimmers.HasCount(side) ? trimmers.GetOffsetWidth(side) : 0;
            }
            catch
            {
                return 0;
            }
        }
    }
}
