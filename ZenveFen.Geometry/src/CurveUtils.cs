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
        public static double GetDistanceFromStart(Curve curve, XYZ point)
        {
            return curve.GetEndPoint(0).DistanceTo(point);
        }

        /// <summary>The arc moved along its normal so that its plane passes through the point.</summary>
        public static Curve MoveArcOnPlaneWithOrigin(Arc arc, XYZ origin)
        {
            var normal = arc.Normal.Normalize();
            return arc.CreateTransformed(Transform.CreateTranslation(normal * (origin - arc.Center).DotProduct(normal)));
        }

        /// <summary>The curve's start and end points.</summary>
        public static List<XYZ> GetEndPoints(this Curve curve)
        {
            return new List<XYZ> { curve.GetEndPoint(0), curve.GetEndPoint(1) };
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
        public static bool IsOnCurve(this Curve curve, XYZ point, double tolerance = PointTolerance)
        {
            return curve.Distance(point) <= tolerance;
        }

        /// <summary>True when the point lies on one of the curves within the tolerance.</summary>
        public static bool IsPointOnAnyOfCurves(this List<Curve> curves, XYZ point, double tolerance)
        {
            return curves.Any(c => c.IsOnCurve(point, tolerance));
        }

        /// <summary>The end of the curve (0 or 1) nearer to the point; 0 when both are as near.</summary>
        public static int CloserEndToPoint(this Curve curve, XYZ point)
        {
            return curve.GetEndPoint(1).DistanceTo(point) < curve.GetEndPoint(0).DistanceTo(point) ? 1 : 0;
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
        /// The curve lengthened by the distance at both ends.
        /// </summary>
        public static Curve LenthenCurve(this Curve curve, double extension)
        {
            return LenthenCurve(curve, extension, extension);
        }

        /// <summary>
        /// The line moved back at its start by startExtension and on at its end by endExtension,
        /// along its direction (a negative value shortens that end); a curve that is not a line is
        /// given back as it is.
        /// </summary>
        public static Curve LenthenCurve(this Curve curve, double startExtension, double endExtension)
        {
            var line = curve as Line;
            return line == null ? curve : line.LengthenLine(startExtension, endExtension);
        }

        /// <summary>True when both curves are lines whose directions are parallel (either way) within the tolerance.</summary>
        public static bool AreParallel(this Curve curve1, Curve curve2, double tolerance)
        {
            var line1 = curve1 as Line;
            var line2 = curve2 as Line;
            if (line1 == null || line2 == null)
            {
                return false;
            }
            return line1.Direction.CrossProduct(line2.Direction).GetLength() <= tolerance;
        }

        /// <summary>True when the curve is a line that runs along the direction (either way).</summary>
        public static bool AreParallel(this Curve curve, XYZ direction)
        {
            var line = curve as Line;
            return line != null && direction != null && !direction.IsZeroLength()
                && line.Direction.CrossProduct(direction.Normalize()).GetLength() <= 1e-6;
        }

        /// <summary>The curve turned, when needed, so that it runs along the direction rather than against it.</summary>
        public static Curve MakeCurveGoDirection(this Curve curve, XYZ direction)
        {
            var run = curve.GetEndPoint(1) - curve.GetEndPoint(0);
            return run.DotProduct(direction) < 0 ? curve.CreateReversed() : curve;
        }

        /// <summary>True when the point lies on the curve, between its ends.</summary>
        public static bool IsPointOnCurve(this Curve curve, XYZ point)
        {
            return curve.IsOnCurve(point, PointTolerance);
        }

        /// <summary>True when the curves have the same start and the same end, within the tolerance.</summary>
        public static bool IsCurvesEqual(this Curve curve1, Curve curve2, double tolerance = PointTolerance)
        {
            if (curve1 == null || curve2 == null)
            {
                return false;
            }
            return curve1.GetEndPoint(0).IsAlmostEqualTo(curve2.GetEndPoint(0), tolerance)
                && curve1.GetEndPoint(1).IsAlmostEqualTo(curve2.GetEndPoint(1), tolerance);
        }

        /// <summary>True when the curves have the same end points, in either order, within the tolerance.</summary>
        public static bool IsCurvesEqualAnyDirection(this Curve curve1, Curve curve2, double tolerance)
        {
            return curve1.IsCurvesEqual(curve2, tolerance) || curve1.IsCurvesEqual(curve2.CreateReversed(), tolerance);
        }

        /// <summary>How far the second line lies from the first, measured square to the first.</summary>
        public static double GetDistanceBetweenParallelLines(this Curve curve1, Curve curve2)
        {
            var line = (Line)curve1;
            var point = curve2.GetEndPoint(0);
            var start = line.GetEndPoint(0);
            var offset = point - start;
            return (offset - line.Direction * offset.DotProduct(line.Direction)).GetLength();
        }

        /// <summary>
        /// How far the second line lies from the first, measured along the direction (square to the
        /// first line): positive when the second lies ahead of the first along the direction.
        /// </summary>
        public static double GetDistanceBetweenParallelLinesWithSign(this Curve curve1, Curve curve2, XYZ direction)
        {
            var distance = curve1.GetDistanceBetweenParallelLines(curve2);
            return (curve2.GetEndPoint(0) - curve1.GetEndPoint(0)).DotProduct(direction) < 0 ? -distance : distance;
        }

        /// <summary>True when the curve has the same end points (in either order) as one of the curves.</summary>
        public static bool IsCurvesEqualAnyDirection(this Curve curve, List<Curve> curves)
        {
            return curves != null && curves.Any(c => c != null && curve.IsCurvesEqualAnyDirection(c));
        }

        /// <summary>The points where the curves meet the curve, the first point of each meeting.</summary>
        public static List<XYZ> GetIntersectionsWithCurves(this List<Curve> curves, Curve curve)
        {
            return curves.Select(c => c.GetCurvesIntersectionPoint(curve)).Where(p => p != null).ToList();
        }

        /// <summary>
        /// The curves with the lines that lie on one line and touch or overlap joined into one line
        /// between their farthest points; the other curves as they are.
        /// </summary>
        public static List<Curve> ConnectecConnectedParallelCurves(this List<Curve> curves)
        {
            var result = curves.Where(c => c != null).ToList();
            bool joined = true;
            while (joined)
            {
                joined = false;
                for (int i = 0; i < result.Count && !joined; i++)
                {
                    for (int j = i + 1; j < result.Count && !joined; j++)
                    {
                        Curve a = result[i], b = result[j];
                        if (a is Line && b is Line && IsCollinearCurves(a, b)
                            && (a.GetEndPoints().Any(p => b.IsOnCurve(p, PointTolerance)) || b.GetEndPoints().Any(p => a.IsOnCurve(p, PointTolerance))))
                        {
                            result[i] = new List<Curve> { a, b }.ConnectToOneLineByMostDistantPoints();
                            result.RemoveAt(j);
                            joined = true;
                        }
                    }
                }
            }
            return result;
        }

        /// <summary>
        /// The curves with the lines that lie on one line and touch or overlap (meet end to end or
        /// cross over each other) joined into one line; the other curves as they are. The lines
        /// are compared in space, so the document and the normal of their plane change nothing.
        /// </summary>
        public static List<Curve> ConnectAllConnectedOrIntersectedParallelCurves(this List<Curve> curves, Document doc, XYZ normal)
        {
            return curves.ConnectecConnectedParallelCurves();
        }

        /// <summary>The end points of all the curves, in order; with distinct, each point once.</summary>
        public static List<XYZ> GetAllPointsOfCurves(this List<Curve> curves, bool distinct)
        {
            var points = new List<XYZ>();
            foreach (Curve curve in curves.Where(c => c != null))
            {
                foreach (XYZ point in new[] { curve.GetEndPoint(0), curve.GetEndPoint(1) })
                {
                    if (!distinct || !points.Any(p => p.IsAlmostEqualTo(point, PointTolerance)))
                    {
                        points.Add(point);
                    }
                }
            }
            return points;
        }

        /// <summary>
        /// The curve split in two at the point, when the point lies on it within the tolerance and
        /// not on one of its ends; null otherwise. With projectPoint the split is made at the foot of
        /// the point on the curve, else at the point itself.
        /// </summary>
        public static List<Curve> SplitCurve(this Curve curve, XYZ point, double tolerance, bool projectPoint)
        {
            var projection = curve.Project(point);
            if (projection == null || projection.Distance > tolerance)
            {
                return null;
            }
            var at = projectPoint ? projection.XYZPoint : point;
            if (at.DistanceTo(curve.GetEndPoint(0)) <= tolerance || at.DistanceTo(curve.GetEndPoint(1)) <= tolerance)
            {
                return null;
            }
            if (curve is Line)
            {
                return new List<Curve> { Line.CreateBound(curve.GetEndPoint(0), at), Line.CreateBound(at, curve.GetEndPoint(1)) };
            }
            Curve first = curve.Clone(), second = curve.Clone();
            first.MakeBound(curve.GetEndParameter(0), projection.Parameter);
            second.MakeBound(projection.Parameter, curve.GetEndParameter(1));
            return new List<Curve> { first, second };
        }

        /// <summary>The points of the curves, each tessellated, in turn; a point shared by two curves is kept once.</summary>
        public static List<XYZ> TessellatePointsOfCurves(List<Curve> curves)
        {
            var points = new List<XYZ>();
            foreach (var curve in curves)
            {
                foreach (var point in curve.Tessellate())
                {
                    if (points.Count == 0 || !points[points.Count - 1].IsAlmostEqualTo(point, PointTolerance))
                    {
                        points.Add(point);
                    }
                }
            }
            if (points.Count > 1 && points[0].IsAlmostEqualTo(points[points.Count - 1], PointTolerance))
            {
                points.RemoveAt(points.Count - 1);
            }
            return points;
        }

        /// <summary>
        /// The chain of the curves that follow on from the curve, each turned to start where the one
        /// before it ends (within the tolerance); curves that the chain does not reach are left out.
        /// </summary>
        public static List<Curve> FindContourLoopAndMakeCurvesDirectionalByStartPoints(this Curve start, List<Curve> curves, double tolerance = PointTolerance)
        {
            var chain = new List<Curve> { start };
            var left = curves.Where(c => !ReferenceEquals(c, start)).ToList();
            while (true)
            {
                XYZ end = chain.Last().GetEndPoint(1);
                Curve next = left.FirstOrDefault(c => c.GetEndPoint(0).IsAlmostEqualTo(end, tolerance) || c.GetEndPoint(1).IsAlmostEqualTo(end, tolerance));
                if (next == null)
                {
                    return chain;
                }
                left.Remove(next);
                chain.Add(next.GetEndPoint(0).IsAlmostEqualTo(end, tolerance) ? next : next.CreateReversed());
            }
        }

        /// <summary>
        /// True when each curve ends where the next starts and the last ends where the first starts.
        /// </summary>
        public static bool CheckIfLoopIsClosed(this List<Curve> curves)
        {
            return curves.Count > 0 && curves.Select((c, i) => c.GetEndPoint(1).IsAlmostEqualTo(curves[(i + 1) % curves.Count].GetEndPoint(0))).All(x => x);
        }

        /// <summary>The same within the tolerance; the document is where a check would draw, and nothing is drawn.</summary>
        public static bool CheckIfLoopIsClosed(this List<Curve> curves, Document doc, double tolerance)
        {
            return curves.Count > 0 && curves.Select((c, i) => c.GetEndPoint(1).IsAlmostEqualTo(curves[(i + 1) % curves.Count].GetEndPoint(0), tolerance)).All(x => x);
        }

        /// <summary>The line with its ends projected onto the plane; null when it projects to a point, and a curve that is not a line as it is.</summary>
        public static Curve CurveProjectionOnPlane(this Curve curve, Plane plane)
        {
            if (!(curve is Line))
            {
                return curve;
            }
            var start = ProjectionUtils.PointProjectionOnPlane(plane, curve.GetEndPoint(0));
            var end = ProjectionUtils.PointProjectionOnPlane(plane, curve.GetEndPoint(1));
            return start.IsAlmostEqualTo(end, PointTolerance) ? null : Line.CreateBound(start, end);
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

        public static Curve ReverseCurve(this Curve curve)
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

        public static bool AreParallel(Curve curve, XYZ direction, double tolerance)
        {
            return curve != null && (curve.GetEndPoint(1) - curve.GetEndPoint(0)).Normalize().CrossProduct(direction.Normalize()).GetLength() <= tolerance;
        }

        /// <summary>
        /// True when both ends of the curve lie at one height.
        /// </summary>
        public static bool IsHorizontal(this Curve curve)
        {
            return Math.Abs(curve.GetEndPoint(0).Z - curve.GetEndPoint(1).Z) < PointTolerance;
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
        /// The length along the arc that a length measured along a parallel arc at radiusOffset
        /// from it (outwards) takes: both span the same angle.
        /// </summary>
        public static double GetDistanceOnArc(Arc arc, double distanceOnOffsetArc, double radiusOffset)
        {
            double offsetRadius = arc.Radius + radiusOffset;
            return Math.Abs(offsetRadius) < 1e-9 ? distanceOnOffsetArc : distanceOnOffsetArc * arc.Radius / offsetRadius;
        }

        /// <summary>
        /// The straight distance between two points of the arc that lie the length apart along it
        /// (the chord).
        /// </summary>
        public static double GetLinearDistanceFromArDistance(Arc arc, double distanceOnArc)
        {
            return 2 * arc.Radius * Math.Sin(distanceOnArc / (2 * arc.Radius));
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
        /// The two raw parameters of the arc taken into its own range (from its start, once round
        /// the circle), so that they compare along the arc; returns the first, the second is set.
        /// </summary>
        public static double GetArcStartEndDegree(Arc arc, double parameter1, ref double parameter2)
        {
            double start = arc.GetEndParameter(0);
            double FromStart(double p)
            {
                double turn = 2 * Math.PI;
                double d = (p - start) % turn;
                return start + (d < 0 ? d + turn : d);
            }
            parameter2 = FromStart(parameter2);
            return FromStart(parameter1);
        }

        /// <summary>
        /// The point of the arc's circle at the straight (chord) distance from the point's place on
        /// it, going the way that the direction points there.
        /// </summary>
        public static XYZ PushOnCurveLineary(Arc arc, XYZ point, XYZ direction, double offset)
        {
            double chord = Math.Min(Math.Abs(offset), 2 * arc.Radius);
            return PushOnCurveByCurve(arc, point, direction, Math.Sign(offset) * GetLengthOnArc(arc, chord));
        }

        /// <summary>
        /// The point of the arc's circle at the distance along it from the point's place on it,
        /// going the way that the direction points there.
        /// </summary>
        public static XYZ PushOnCurveByCurve(Arc arc, XYZ point, XYZ direction, double offset)
        {
            return GetArcRotateTransform(arc, direction, offset).OfPoint(arc.GetPointProjected(point));
        }

        /// <summary>The length along the arc's circle of a chord of that length.</summary>
        public static double GetLengthOnArc(Arc arc, double linearLength)
        {
            double half = Math.Min(1, Math.Abs(linearLength) / (2 * arc.Radius));
            return Math.Sign(linearLength) * 2 * arc.Radius * Math.Asin(half);
        }

        /// <summary>
        /// The turn about the arc's axis that moves a point of the arc by the distance along it, the
        /// way that the push vector points at the arc's middle; it keeps a radial line radial.
        /// </summary>
        public static Transform GetArcRotateTransform(Arc arc, XYZ pushVector, double offset)
        {
            XYZ middle = arc.Evaluate(0.5, true);
            XYZ tangent = arc.Normal.CrossProduct(middle - arc.Center);
            double angle = offset / arc.Radius;
            if (tangent.DotProduct(pushVector) < 0)
            {
                angle = -angle;
            }
            return Transform.CreateRotationAtPoint(arc.Normal, angle, arc.Center);
        }
    

        /// <summary>
        /// The points of the curves, in the curves' order: each curve's start and end (only its
        /// start with onlyStartPoints, which gives each corner of a closed loop once), its middle
        /// point too with withMiddlePoints, or its tessellation with tessellate; with distinct, a
        /// point already listed is left out.
        /// </summary>
        public static List<XYZ> GetPointsOfCurves(this IEnumerable<Curve> curves, bool distinct = false, bool onlyStartPoints = false,
            bool withMiddlePoints = false, bool tessellate = false)
        {
            var points = new List<XYZ>();
            foreach (var curve in curves)
            {
                var curvePoints = new List<XYZ>();
                if (tessellate)
                {
                    curvePoints.AddRange(curve.Tessellate());
                    if (onlyStartPoints)
                        curvePoints.RemoveAt(curvePoints.Count - 1);
                }
                else
                {
                    curvePoints.Add(curve.GetEndPoint(0));
                    if (withMiddlePoints)
                        curvePoints.Add(curve.GetMiddlePointOfCurve());
                    if (!onlyStartPoints)
                        curvePoints.Add(curve.GetEndPoint(1));
                }
                foreach (var point in curvePoints)
                {
                    if (!distinct || !points.Any(p => p.IsAlmostEqualTo(point, PointTolerance)))
                        points.Add(point);
                }
            }
            return points;
        }

        /// <summary>
        /// One line through the two end points of the curves that lie farthest apart, as for beams
        /// that lie one after another; null when there are no curves.
        /// </summary>
        public static Curve ConnectToOneLineByMostDistantPoints(this List<Curve> curves)
        {
            List<XYZ> points = curves.Where(c => c != null).ToList().GetEndPoints();
            XYZ first = null, second = null;
            double max = -1;
            for (int i = 0; i < points.Count; i++)
            {
                for (int j = i + 1; j < points.Count; j++)
                {
                    double distance = points[i].DistanceTo(points[j]);
                    if (distance > max)
                    {
                        max = distance;
                        first = points[i];
                        second = points[j];
                    }
                }
            }
            return first == null ? null : Line.CreateBound(first, second);
        }

        /// <summary>
        /// The point in the middle of the curve.
        /// </summary>
        public static XYZ GetCenter(this Curve curve)
        {
            return curve.Evaluate(0.5, true);
        }

        /// <summary>The middle of the curves' distinct end points (their average).</summary>
        public static XYZ GetCenter(this List<Curve> curves)
        {
            return curves.GetEndPoints().GetDistinctPoints().GetMiddlePoint();
        }

        /// <summary>
        /// The points of the curve: its start and end, with the point in its middle between them
        /// when asked, or all the points of its tessellation when asked.
        /// </summary>
        public static List<XYZ> GetCurvePoints(this Curve curve, bool tessellate = false, bool includeMiddlePoint = false)
        {
            return new[] { curve }.GetPointsOfCurves(withMiddlePoints: includeMiddlePoint, tessellate: tessellate);
        }

        /// <summary>
        /// Whether the curves make a rectangle: four lines, each at a right angle to the next.
        /// </summary>
        public static bool IsRectangular(this List<Curve> curves)
        {
            if (curves == null || curves.Count != 4 || curves.Any(c => !(c is Line)))
            {
                return false;
            }
            for (int i = 0; i < 4; i++)
            {
                var direction = ((Line)curves[i]).Direction;
                var next = ((Line)curves[(i + 1) % 4]).Direction;
                if (Math.Abs(direction.Normalize().DotProduct(next.Normalize())) > 1e-6)
                {
                    return false;
                }
            }
            return true;
        }

        public static double GetLength(this Curve curve)
        {
            return curve.Length;
        }
}
}
