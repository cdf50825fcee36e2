using Autodesk.Revit.DB;

namespace ZenveFen.Geometry
{
    /// <summary>
    /// Helpers for Revit curves.
    /// </summary>
    public static class CurveUtils
    {
        /// <summary>
        /// The start (index 0) or end (index 1) point of a bound curve.
        /// </summary>
        public static XYZ GetEndPoint(Curve curve, int index)
        {
            return curve.GetEndPoint(index);
        }
    }
}
