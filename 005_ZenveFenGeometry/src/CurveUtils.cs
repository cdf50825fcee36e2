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

        /// <summary>
        /// The point of the curve nearest to the given point.
        /// </summary>
        public static XYZ GetLocationCurveFrommStart(XYZ point, Curve curve)
        {
            return curve.Project(point).XYZPoint;
        }

        /// <summary>
        /// The distance from the curve's start to the point.
        /// </summary>
        public static double oGetDistance(Curve curve, XYZ point)
        {
            return curve.GetEndPoint(0).DistanceTo(point);
        }
    }
}
