using System.Collections.Generic;
using Autodesk.Revit.DB;

namespace ZenveFen.Geometry
{
    /// <summary>
    /// Helpers for Revit curves.
    /// </summary>
    public static class CurveUtils
    {
        private const double PointTolerance = 1e-6;

        /// <summary>
        /// The start (index 0) or end (index 1) point of a bound curve.
        /// </summary>
        public static XYZ GetEndPoint(Curve curve, int index)
        {
            return curve.GetEndPoint(index);
        }

        /// <summary>
        /// The arc about the center from startAngle to endAngle (radians, counterclockwise from
        /// xAxis towards yAxis).
        /// </summary>
        public static Arc NewArc(XYZ center, double radius, double startAngle, double endAngle, XYZ xAxis, XYZ yAxis)
        {
            return Arc.Create(center, radius, startAngle, endAngle, xAxis, yAxis);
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

        /// <summary>
        /// The start and end points of every curve, in the curves' order.
        /// </summary>
        public static List<XYZ> GetEndPoints(this List<Curve> curves)
        {
            var points = new List<XYZ>();
            foreach (var curve in curves)
            {
                points.Add(curve.GetEndPoint(0));
                points.Add(curve.GetEndPoint(1));
            }
            return points;
        }

        /// <summary>
        /// The point halfway along the bound curve.
        /// </summary>
        public static XYZ GetMiddlePointOfCurve(this Curve curve)
        {
            return curve.Evaluate(0.5, true);
        }

        /// <summary>
        /// True when the point lies on the curve (its bound part, if bound) within the tolerance.
        /// </summary>
        public static bool IsOnCurve(this Curve curve, XYZ point, double tolerance)
        {
            return curve.Distance(point) <= tolerance;
        }

        /// <summary>
        /// True when the point lies on the bound curve within the tolerance, and farther than the
        /// tolerance from both of its ends.
        /// </summary>
        public static bool IsOnCurveAndNotEndPoint(Curve curve, XYZ point, double tolerance)
        {
            return IsOnCurve(curve, point, tolerance)
                && !curve.GetEndPoint(0).IsAlmostEqualTo(point, tolerance)
                && !curve.GetEndPoint(1).IsAlmostEqualTo(point, tolerance);
        }

        /// <summary>
        /// True when the point lies on the bound curve between its ends; a point on an end does not
        /// count.
        /// </summary>
        public static bool IsPointOnMiddleOfCurveNotOnEnds(this Curve curve, XYZ point)
        {
            return IsOnCurveAndNotEndPoint(curve, point, PointTolerance);
        }
        /// <summary>
        /// True when the curves have the same end points, in the same or the reverse order.
        /// </summary>
        public static bool IsCurvesEqualAnyDirection(this Curve curve1, Curve curve2)
        {
            XYZ start1 = curve1.GetEndPoint(0), end1 = curve1.GetEndPoint(1);
            XYZ start2 = curve2.GetEndPoint(0), end2 = curve2.GetEndPoint(1);
            return (start1.IsAlmostEqualTo(start2, PointTolerance) && end1.IsAlmostEqualTo(end2, PointTolerance))
                || (start1.IsAlmostEqualTo(end2, PointTolerance) && end1.IsAlmostEqualTo(start2, PointTolerance));
        }
    }
}
