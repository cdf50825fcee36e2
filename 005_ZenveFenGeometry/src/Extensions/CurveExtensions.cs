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

        public static XYZ EndPoint(this Curve curve, int index)
        {
            return curve.GetEndPoint(index);
        }

        /// <summary>
        /// The point halfway along the curve.
        /// </summary>
        public static XYZ MiddlePoint(this Curve curve)
        {
            return curve.Evaluate(0.5, true);
        }

        /// <summary>
        /// The unit vector from the curve's start to its end (for an arc, along its chord).
        /// </summary>
        public static XYZ Direction(this Curve curve)
        {
            return (curve.GetEndPoint(1) - curve.GetEndPoint(0)).Normalize();
        }

        public static Curve ProjectionOnPlane(this Curve curve, Plane plane)
        {
            return curve.CurveProjectionOnPlane(plane);
        }
    }
}
