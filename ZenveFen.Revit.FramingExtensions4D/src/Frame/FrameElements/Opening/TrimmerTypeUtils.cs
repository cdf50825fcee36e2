using ZenveFen.Revit.FramingExtensions4D.Classes.Mark;

namespace ZenveFen.Revit.FramingExtensions4D.Frame.FrameElements.Opening
{
    /// <summary>
    /// What a trimmer's run (from which element to which) lets a sill or a header do: run on over
    /// the trimmer to the next opening, or end at it.
    /// </summary>
    public static class TrimmerTypeUtils
    {
        /// <summary>
        /// Whether a sill may run on over a trimmer of this kind: the trimmer does not cross the
        /// sill's height (it ends at the sill, or starts at the sill or above it).
        /// </summary>
        public static bool IsTrimmerAllowingToPassAtSillLevel(this TrimmerType trimmerType)
        {
            switch (trimmerType)
            {
                case TrimmerType.BottomFrameToSill:
                case TrimmerType.SillToHeader:
                case TrimmerType.SillToTopFrame:
                case TrimmerType.SillToSplittedHeader:
                case TrimmerType.HeaderToTopFrame:
                    return true;
                default:
                    return false;
            }
        }

        /// <summary>
        /// Whether a header (or, for <see cref="StudType.TopSupportHeaderStud"/>, a top support
        /// header) may run on over a trimmer of this kind: the trimmer does not cross its height.
        /// </summary>
        public static bool IsTrimmerAllowingToPassAtHeaderLevel(this TrimmerType trimmerType, StudType headerStudType)
        {
            switch (trimmerType)
            {
                case TrimmerType.BottomFrameToHeader:
                case TrimmerType.BottomFrameToSill:
                case TrimmerType.SillToHeader:
                case TrimmerType.SplittedSillToHeader:
                    return true;
                case TrimmerType.HeaderToTopFrame:
                    // It starts at the header, so a header passes under it; a top support header
                    // above the header is crossed.
                    return headerStudType != StudType.TopSupportHeaderStud;
                case TrimmerType.BottomFrameToTopSupportHeader:
                    // It ends at the top support header, above the header.
                    return headerStudType == StudType.TopSupportHeaderStud;
                default:
                    return false;
            }
        }

        /// <summary>
        /// Whether the inner rows of a trimmer of this kind (its first row) may take a run of
        /// their own, shorter than the first row's: the first row has to reach the header.
        /// </summary>
        public static bool IsTrimmerTypeValidToAllowSillToHeaderHeaderToTop(this TrimmerType trimmerType)
        {
            return trimmerType == TrimmerType.BottomFrameToTopFrame
                   || trimmerType == TrimmerType.BottomFrameToHeader
                   || trimmerType == TrimmerType.BottomFrameToTopSupportHeader;
        }
    }
}
