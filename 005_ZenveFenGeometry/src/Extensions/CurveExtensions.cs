using Autodesk.Revit.DB;

namespace ZenveFen.Geometry.Extensions
{
    public static class CurveExtensions
    {
        /// <summary>
        /// True when the curve lies on the other one: both of its ends and its middle are on it within
        /// the tolerance.
        /// </summary>
        public static bool IsOnCurve(this Curve curve, Curve other, double tolerance)
        {
            return other.IsOnCurve(curve.GetEndPoint(0), tolerance)
                   && other.IsOnCurve(curve.GetEndPoint(1), tolerance)
                   && other.IsOnCurve(curve.Evaluate(0.5, true), tolerance);
        }
    }
}
