using ZenveFen.Revit.FramingExtensions4D.Classes.Utils;

namespace ZenveFen.Revit.FramingExtensions4D.Classes.Bounding
{
    /// <summary>
    /// The values use the same localization key and differ only in their default text.
    /// TrimFrameEndAndAdjacentOpenings is DeleteFrameEnd (the frame end's elements in the opening
    /// are deleted), the default that an opening starts with.
    /// </summary>
    public enum OpeningFrameEndIntersectsResolveType
    {
        [Localized("buttonDeletexx", "Delete Frame End Elements")]
        DeleteFrameEnd = 0,
        [Localized("buttonDeletexx", "Delete Opening Elements")]
        DeleteOpeningElements = 1,
        [Localized("buttonDeletexx", "Trim Frame End and Adjacent Openings")]
        TrimFrameEndAndAdjacentOpenings = DeleteFrameEnd
    }
}
