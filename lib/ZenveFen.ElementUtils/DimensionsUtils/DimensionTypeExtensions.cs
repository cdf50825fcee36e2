using Autodesk.Revit.DB;

namespace ZenveFen.ElementUtils.DimensionsUtils
{
    /// <summary>
    /// Settings of dimension types.
    /// </summary>
    public static class DimensionTypeExtensions
    {
        /// <summary>
        /// The distance at which dimension lines of the type snap to each other, in paper feet; 0
        /// when the type does not give one.
        /// </summary>
        public static double GetSnapDistance(this DimensionType dimensionType)
        {
            return dimensionType?.get_Parameter(BuiltInParameter.DIM_STYLE_DIM_LINE_SNAP_DIST)?.AsDouble() ?? 0;
        }
    }
}
