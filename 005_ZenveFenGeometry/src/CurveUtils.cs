using System;
using System.Collections.Generic;
using System.Linq;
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
    

        /// <summary>
        /// An unbound copy of the curve (a line becomes infinite, an arc its full circle).
        /// </summary>
        public static Curve MakeUnbound(Curve curve)
        {
            var unbound = curve.Clone();
            unbound.MakeUnbound();
            return unbound;
        }

        /// <summary>
        /// The curve lengthened by the first distance before its start and by the second after
        /// its end; a negative distance shortens that end. Arcs keep their circle.
        /// </summary>
        public static Curve LenthenCurve(this Curve curve, double startExtension, double endExtension)
        {
            if (curve is Line line)
                return line.LengthenLine(startExtension, endExtension);
            if (curve is Arc arc)
                return LenthenCurveArc(arc, startExtension, endExtension);
            return curve;
        }

        /// <summary>
        /// The arc lengthened along its circle by the distances at its start and end.
        /// </summary>
        public static Curve LenthenCurveArc(Curve curve, double startExtension, double endExtension)
        {
            var arc = (Arc)curve;
            var lengthened = arc.Clone();
            lengthened.MakeBound(arc.GetEndParameter(0) - startExtension / arc.Radius, arc.GetEndParameter(1) + endExtension / arc.Radius);
            return lengthened;
        }

        /// <summary>
        /// True when both curves lie on one infinite line, or both on one circle.
        /// </summary>
        public static bool IsCollinearCurves(Curve curve1, Curve curve2)
        {
            if (curve1 is Line line1 && curve2 is Line line2)
            {
                return line1.Direction.CrossProduct(line2.Direction).GetLength() < PointTolerance
                       && (line2.Origin - line1.Origin).CrossProduct(line1.Direction).GetLength() < PointTolerance;
            }
            if (curve1 is Arc arc1 && curve2 is Arc arc2)
            {
                return arc1.Center.IsAlmostEqualTo(arc2.Center, PointTolerance)
                       && Math.Abs(arc1.Radius - arc2.Radius) < PointTolerance
                       && arc1.Normal.CrossProduct(arc2.Normal).GetLength() < PointTolerance;
            }
            return false;
        }

        /// <summary>
        /// The curve, reversed when it runs against the direction.
        /// </summary>
        public static Curve MakeCurveGoDirection(Curve curve, XYZ direction)
        {
            if (curve == null || direction == null) return curve;
            return (curve.GetEndPoint(1) - curve.GetEndPoint(0)).DotProduct(direction) < 0 ? curve.CreateReversed() : curve;
        }

        /// <summary>
        /// True when the point lies on the curve (its bound part, if bound).
        /// </summary>
        public static bool IsPointOnCurve(Curve curve, XYZ point)
        {
            return IsOnCurve(curve, point, PointTolerance);
        }

        public static Curve ReverseCurve(Curve curve)
        {
            return curve.CreateReversed();
        }

        /// <summary>
        /// The raw parameter of the curve's point nearest to the point.
        /// </summary>
        public static double GetRawParameterByPoint(Curve curve, XYZ point)
        {
            return curve.Project(point).Parameter;
        }

        /// <summary>
        /// True when the curves' directions (start to end) lie along one line within the tolerance.
        /// </summary>
        public static bool AreParallel(Curve curve1, Curve curve2, double tolerance)
        {
            return curve1 != null && curve2 != null && AreParallel(curve1, curve2.GetEndPoint(1) - curve2.GetEndPoint(0), tolerance);
        }

        public static bool AreParallel(Curve curve, XYZ direction, double tolerance)
        {
            return curve != null && (curve.GetEndPoint(1) - curve.GetEndPoint(0)).Normalize().CrossProduct(direction.Normalize()).GetLength() <= tolerance;
        }

        /// <summary>
        /// True when both ends of the curve lie at one height.
        /// </summary>
        public static bool IsHorizontal(Curve curve)
        {
            return Math.Abs(curve.GetEndPoint(0).Z - curve.GetEndPoint(1).Z) < PointTolerance;
        }

        /// <summary>
        /// True when the curves start and end at the same points, in the same order.
        /// </summary>
        public static bool IsCurvesEqual(Curve curve1, Curve curve2, double tolerance = PointTolerance)
        {
            return curve1 != null && curve2 != null
                   && curve1.GetEndPoint(0).IsAlmostEqualTo(curve2.GetEndPoint(0), tolerance)
                   && curve1.GetEndPoint(1).IsAlmostEqualTo(curve2.GetEndPoint(1), tolerance);
        }

        /// <summary>
        /// The distance between two parallel lines, or between two arcs about one centre.
        /// </summary>
        public static double GetDistanceBetweenParallelLines(Curve curve1, Curve curve2)
        {
            if (curve1 is Arc arc1 && curve2 is Arc arc2)
                return Math.Abs(arc1.Radius - arc2.Radius);
            return MakeUnbound(curve1).Project(curve2.GetEndPoint(0)).Distance;
        }

        /// <summary>
        /// The length along the arc between the points where the two points fall on it.
        /// </summary>
        public static double GetDistanceOnArc(Arc arc, XYZ point1, XYZ point2)
        {
            var circle = MakeUnbound(arc);
            var angle = Math.Abs(circle.Project(point2).Parameter - circle.Project(point1).Parameter);
            return arc.Radius * Math.Min(angle, 2 * Math.PI - angle);
        }

        /// <summary>
        /// The plane of the arc, through its centre.
        /// </summary>
        public static Plane GetArcPlane(Arc arc)
        {
            return Plane.CreateByNormalAndOrigin(arc.Normal, arc.Center);
        }

        /// <summary>
        /// The arc about the same centre, the offset farther out (or, with toPlusRadiusSide false,
        /// nearer in), over the same angles.
        /// </summary>
        public static Arc GetArcOffsetedToPlusRadiusSide(this Arc arc, double offset, bool toPlusRadiusSide = true)
        {
            var radius = arc.Radius + (toPlusRadiusSide ? offset : -offset);
            return Arc.Create(arc.Center, radius, arc.GetEndParameter(0), arc.GetEndParameter(1), arc.XDirection, arc.YDirection);
        }

        /// <summary>
        /// The unit tangent of the arc (start to end) at its start (0) or end (1).
        /// </summary>
        public static XYZ GetArcTangetVectorAtEnd(this Arc arc, int end)
        {
            return arc.ComputeDerivatives(arc.GetEndParameter(end), false).BasisX.Normalize();
        }

        /// <summary>
        /// The unit tangent of the arc at the point of its circle nearest to the point.
        /// </summary>
        public static XYZ GetArcTangetVectorAtPoint(this Arc arc, XYZ point)
        {
            return arc.Normal.CrossProduct(GetArcNormalAtPoint(arc, point)).Normalize();
        }

        /// <summary>
        /// The unit direction from the arc's centre out towards the point, in the arc's plane.
        /// </summary>
        public static XYZ GetArcNormalAtPoint(this Arc arc, XYZ point)
        {
            var radial = point - arc.Center;
            return (radial - arc.Normal * radial.DotProduct(arc.Normal)).Normalize();
        }

        /// <summary>
        /// The points of the curves' tessellations, in order, a point shared by two curves once.
        /// </summary>
        public static List<XYZ> TessellatePointsOfCurves(IEnumerable<Curve> curves)
        {
            var points = new List<XYZ>();
            foreach (var point in curves.SelectMany(x => x.Tessellate()))
            {
                if (points.Count == 0 || !points[points.Count - 1].IsAlmostEqualTo(point, PointTolerance))
                    points.Add(point);
            }
            return points;
        }
    }
}
