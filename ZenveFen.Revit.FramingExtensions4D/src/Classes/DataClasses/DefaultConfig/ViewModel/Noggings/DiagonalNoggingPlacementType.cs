/*
 * Says how diagonal noggings are placed: not at all, diagonally on all segments, parallel to
 * sloped top or bottom plates, or diagonally only on horizontal segments. Each choice has a
 * localized caption.
 */
namespace ZenveFen.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.ViewModel.Noggings
{
    using ZenveFen.Revit.FramingExtensions4D.Classes.Utils;

    public enum DiagonalNoggingPlacementType
    {
        [Localized("globalCaptionDiagonalNoggingPlacementNone", "None")]
        None,

        [Localized("globalCaptionDiagonalNoggingPlacementAll", "Place diagonally on all segments")]
        All,

        [Localized("globalCaptionDiagonalNoggingPlacementOnlySloped", "Place parallel to top/bottom sloped plates/joists")]
        OnlySloped,

        [Localized("globalCaptionDiagonalNoggingPlacementOnlyHorizontal", "Place diagonally only on horizontal segments")]
        OnlyHorizontal,
    }
}
