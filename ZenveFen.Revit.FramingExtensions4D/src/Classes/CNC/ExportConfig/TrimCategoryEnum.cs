/*
 * Categories of trim curves: the four sides, inner and round loops, and internal part curves.
 */
namespace ZenveFen.Revit.FramingExtensions4D.Classes.CNC.ExportConfig
{
    public enum TrimCategoryEnum
    {
        Left,
        Right,
        Bottom,
        Top,
        InnerSideLoop,
        InnerLoop,
        RoundLoop,
        InternalPartCurves
    }
}
