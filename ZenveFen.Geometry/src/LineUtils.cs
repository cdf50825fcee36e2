using System;
using System.Collections.Generic;
using System.Linq;
using Autodesk.Revit.DB;

namespace ZenveFen.Geometry
{
    /// <summary>
    /// Helpers for Revit lines.
    /// </summary>
    public static class LineUtils
    {
        /// <summary>The host application's short-curve tolerance, as a command sets it when it starts.</summary>
        public static double ShortCurveTolerance { get; set; } = 1.0 / 256.0;

        /// <summary>
        /// A bound line of the length along the line's direction, centred on its origin (for an
        /// unbound line, the point it was made through).
        /// </summary>
        public static Line MakeBoundLineFromUnbound(this Line line, double length)
        {
            XYZ origin = line.Origin;
            XYZ half = line.Direction.Normalize() * (length / 2);
            return NewLineBound(origin - half, origin + half);
        }

        public static Line NewLineUnbound(this XYZ origin, XYZ direction)
        {
            return Line.CreateUnbound(origin, direction);
        }

        /// <summary>
        /// The lines of the element's geometry (its own and those of the family geometry it
        /// places), each with the transform that places it in the project. Lines of a family keep
        /// their family coordinates, so their references stay those of the family; transform is
        /// the placing transform of the first family geometry met, null when there is none. With
        /// inLink, the lines of nested family geometry are read too.
        /// </summary>
        public static IEnumerable<Tuple<Line, Transform>> GetLinesAntTransformsAll(this Element element, out Transform transform, bool inLink, View view)
        {
            var options = new Options { ComputeReferences = true, IncludeNonVisibleObjects = true, View = view };
            var lines = new List<Tuple<Line, Transform>>();
            transform = null;
            AddLines(element.get_Geometry(options), Transform.Identity, true, inLink, lines, ref transform);
            return lines;
        }

        /// <summary>
        /// The lines of the element's geometry read with the options, each after the transform that
        /// places it in the project (identity for the element's own lines).
        /// </summary>
        public static List<Tuple<Transform, Line>> GetLinesFromElementGeometry(Element element, Options options)
        {
            var lines = new List<Tuple<Line, Transform>>();
            Transform transform = null;
            AddLines(element.get_Geometry(options), Transform.Identity, true, true, lines, ref transform);
            return lines.Select(l => Tuple.Create(l.Item2, l.Item1)).ToList();
        }

        private static void AddLines(GeometryElement geometry, Transform transform, bool readInstances, bool nested, List<Tuple<Line, Transform>> lines, ref Transform firstInstanceTransform)
        {
            if (geometry == null)
            {
                return;
            }

            foreach (GeometryObject geometryObject in geometry)
            {
                if (geometryObject is Line line)
                {
                    lines.Add(Tuple.Create(line, transform));
                }
                else if (geometryObject is GeometryInstance instance && readInstances)
                {
                    if (firstInstanceTransform == null)
                    {
                        firstInstanceTransform = instance.Transform;
                    }

                    AddLines(instance.GetSymbolGeometry(), transform.Multiply(instance.Transform), nested, nested, lines, ref firstInstanceTransform);
                }
            }
        }

        /// <summary>
        /// True for a line that runs along Z.
        /// </summary>
        public static bool IsLineVertical(this Line line)
        {
            return Math.Abs(Math.Abs(line.Direction.Normalize().Z) - 1) < 1e-9;
        }

        /// <summary>
        /// True when the point, projected onto the line, falls between its ends.
        /// </summary>
        public static bool IsPointInBoundLimits(XYZ point, Line line)
        {
            XYZ start = line.GetEndPoint(0);
            XYZ end = line.GetEndPoint(1);
            double along = (point - start).DotProduct((end - start).Normalize());
            return along >= -1e-9 && along <= start.DistanceTo(end) + 1e-9;
        }

        /// <summary>
        /// Two bound lines are equal when their ends coincide, in the same or in reversed order.
        /// Two unbound lines are equal when they lie on one infinite line. A bound line never equals
        /// an unbound one.
        /// </summary>
        public static bool AreLinesEqual(Line line1, Line line2)
        {
            if (ReferenceEquals(line1, line2)) return true;
            if (line1 == null || line2 == null) return false;
            if (line1.IsBound != line2.IsBound) return false;

            if (!line1.IsBound)
            {
                return line1.Direction.CrossProduct(line2.Direction).IsZeroLength()
                    && line2.Origin.Subtract(line1.Origin).CrossProduct(line1.Direction).IsZeroLength();
            }

            XYZ start1 = CurveUtils.GetEndPoint(line1, 0), end1 = CurveUtils.GetEndPoint(line1, 1);
            XYZ start2 = CurveUtils.GetEndPoint(line2, 0), end2 = CurveUtils.GetEndPoint(line2, 1);
            return (start1.IsAlmostEqualTo(start2) && end1.IsAlmostEqualTo(end2))
                || (start1.IsAlmostEqualTo(end2) && end1.IsAlmostEqualTo(start2));
        }

        /// <summary>
        /// The line through the point along the direction, from where it crosses the first line to
        /// where it crosses the second (both taken without end); null when it misses either or the
        /// two crossings coincide.
        /// </summary>
        public static Line GetPerpendicularLine(Line line1, Line line2, XYZ point, XYZ direction)
        {
            if (line1 == null || line2 == null || point == null || direction == null)
            {
                return null;
            }
            Line across = NewLineUnbound(point, direction);
            XYZ start = IntersectionUtils.GetCurvesIntersectionPoint(across, NewLineUnbound(line1.GetEndPoint(0), line1.Direction));
            XYZ end = IntersectionUtils.GetCurvesIntersectionPoint(across, NewLineUnbound(line2.GetEndPoint(0), line2.Direction));
            if (start == null || end == null || start.IsAlmostEqualTo(end))
            {
                return null;
            }
            return NewLineBound(start, end);
        }

        /// <summary>
        /// The midpoint of the bound line.
        /// </summary>
        public static XYZ GetCenter(Line line)
        {
            return (line.GetEndPoint(0) + line.GetEndPoint(1)) / 2;
        }

        /// <summary>
        /// The bound line between the points; none where a point is missing (as the brace group
        /// layout asks for its last diagonal to an end point not found, BraceGroupWarren).
        /// </summary>
        public static Line NewLineBound(this XYZ startPoint, XYZ endPoint)
        {
            return startPoint == null || endPoint == null ? null : Line.CreateBound(startPoint, endPoint);
        }

        /// <summary>
        /// Moves the start back by startExtension and the end on by endExtension, along the line's
        /// direction. A negative value shortens that end.
        /// </summary>
        public static Line LengthenLine(this Line line, double startExtension, double endExtension)
        {
            var direction = line.Direction;
            return NewLineBound(line.GetEndPoint(0) - direction * startExtension, line.GetEndPoint(1) + direction * endExtension);
        }

        /// <summary>
        /// Moves the start point back by startExtension and the end point on by endExtension, along
        /// the direction from start to end. A negative value shortens that end.
        /// </summary>
        public static void LengthenLine(ref XYZ start, ref XYZ end, double startExtension, double endExtension)
        {
            var direction = (end - start).Normalize();
            start = start - direction * startExtension;
            end = end + direction * endExtension;
        }

        /// <summary>
        /// The unit vector at right angles to the line, in the upright plane through it, pointing
        /// up: Z for a level line. A plumb line has none (a zero-length result).
        /// </summary>
        public static XYZ GetPerpendicularVectorToCurveUp(this Line line)
        {
            var direction = line.Direction;
            var up = direction.CrossProduct(XYZ.BasisZ).CrossProduct(direction);
            return up.IsZeroLength() ? up : up.Normalize();
        }

        /// <summary>
        /// The infinite line that carries the line (none for none); the line itself stays bound.
        /// </summary>
        public static Line MakeLineUnbound(this Line line)
        {
            return line == null ? null : Line.CreateUnbound(line.Origin, line.Direction);
        }

        /// <summary>
        /// The point where the two lines (within their bounds, where bound) cross or touch, rounded to
        /// the given decimals; null when they miss each other or run along each other.
        /// </summary>
        public static XYZ GetLinesIntersectionPoint(this Line line1, Line line2, int decimals = 9)
        {
            IntersectionResultArray results;
            if (line1.Intersect(line2, out results) != SetComparisonResult.Overlap || results == null || results.IsEmpty)
                return null;
            XYZ point = results[0].XYZPoint;
            return new XYZ(System.Math.Round(point.X, decimals), System.Math.Round(point.Y, decimals), System.Math.Round(point.Z, decimals));
        }

        /// <summary>
        /// Where the two lines meet end to end: the point between the nearest ends of the two, when
        /// those lie within 0.001 ft of each other; null otherwise.
        /// </summary>
        public static XYZ GetIntersectionPointByMinimumDistanceBetweenEndPoints(this Line line1, Line line2)
        {
            XYZ best1 = null, best2 = null;
            double minimum = double.MaxValue;
            for (int i = 0; i < 2; i++)
            {
                for (int j = 0; j < 2; j++)
                {
                    double distance = line1.GetEndPoint(i).DistanceTo(line2.GetEndPoint(j));
                    if (distance < minimum)
                    {
                        minimum = distance;
                        best1 = line1.GetEndPoint(i);
                        best2 = line2.GetEndPoint(j);
                    }
                }
            }
            return minimum < 0.001 ? (best1 + best2) / 2 : null;
        }

        /// <summary>
        /// The foot of the perpendicular from the point to the line, or null when the line is bound
        /// and no perpendicular from the point meets it between its ends.
        /// </summary>
        public static XYZ GetPointProjectedPerpendicular(this Line line, XYZ point)
        {
            return ProjectionUtils.GetPointProjectedPerpendicular(line, point);
        }

        /// <summary>Whether the lines cross at a right angle; false when the second curve is no line.</summary>
        public static bool IsLinesPerpendicular(this Curve line1, Curve line2)
        {
            return line1 is Line line && line2 is Line other && VectorUtils.IsVectorsPerpendicular(line.Direction, other.Direction);
        }

        /// <summary>
        /// True for a curve whose ends lie plumb one above the other.
        /// </summary>
        public static bool IsCurveVertical(this Curve curve)
        {
            return curve.GetVectorOfCurve().IsVertical();
        }

        /// <summary>
        /// The start (index 0) or end (index 1) point of a bound line.
        /// </summary>
        public static XYZ GetEndPoint(Line line, int index)
        {
            return line.GetEndPoint(index);
        }

        /// <summary>
        /// The shortest distance between two bound lines, without sign; 0 when they meet.
        /// </summary>
        public static double Distance(Curve line1, Curve line2)
        {
            if (line1.Intersect(line2) != SetComparisonResult.Disjoint)
                return 0;
            return Math.Min(Math.Min(line1.Distance(line2.GetEndPoint(0)), line1.Distance(line2.GetEndPoint(1))),
                Math.Min(line2.Distance(line1.GetEndPoint(0)), line2.Distance(line1.GetEndPoint(1))));
        }

        /// <summary>
        /// The bound line from its end to its start.
        /// </summary>
        public static Line ReverseLine(this Line line)
        {
            return NewLineBound(line.GetEndPoint(1), line.GetEndPoint(0));
        }

        /// <summary>
        /// The start and the end of the bound line.
        /// </summary>
        public static IEnumerable<XYZ> GetEnds(this Line line)
        {
            yield return line.GetEndPoint(0);
            yield return line.GetEndPoint(1);
        }

        /// <summary>
        /// True when the point lies on the line (between its ends, if bound).
        /// </summary>
        public static bool IsPointInLine(this Line line, XYZ point)
        {
            return line.Distance(point) < 1e-6;
        }

        /// <summary>The line moved by the vector.</summary>
        public static Line MoveLine(this Line line, XYZ vector)
        {
            return NewLineBound(line.GetEndPoint(0) + vector, line.GetEndPoint(1) + vector);
        }

        /// <summary>
        /// The stretch of the first line that the second one runs along: the second line, taken
        /// into the plane of the first (the normal's plane), projected onto it and clipped to it.
        /// Null when the lines aren't parallel or share no stretch; with onSideOnly, also when the
        /// second line lies on the other side of the first than the direction points to.
        /// </summary>
        public static Line GetCommonLine(this Line line1, Line line2, XYZ normal, XYZ direction, bool onSideOnly)
        {
            if (line1 == null || line2 == null || line1.Direction.CrossProduct(line2.Direction).GetLength() > 1e-6)
            {
                return null;
            }
            XYZ start = line1.GetEndPoint(0);
            XYZ along = line1.Direction;
            XYZ n = normal == null || normal.IsZeroLength() ? XYZ.Zero : normal.Normalize();
            Func<XYZ, XYZ> inPlane = p => p - n * (p - start).DotProduct(n);
            XYZ other0 = inPlane(line2.GetEndPoint(0));
            XYZ other1 = inPlane(line2.GetEndPoint(1));
            if (onSideOnly && direction != null && (other0 - start).DotProduct(direction) < -1e-6)
            {
                return null;
            }
            double a = (other0 - start).DotProduct(along);
            double b = (other1 - start).DotProduct(along);
            double from = Math.Max(0, Math.Min(a, b));
            double to = Math.Min(line1.Length, Math.Max(a, b));
            if (to - from <= 1e-6)
            {
                return null;
            }
            return NewLineBound(start + along * from, start + along * to);
        }

        /// <summary>
        /// The stretch of the first line that lies across from the second one, the two measured
        /// along the given direction (acrossDirection, e.g. left to right); unlike GetCommonLine the
        /// lines need not be parallel (a sloped top plate over a level bottom plate). Both lines are
        /// taken into the plane of the first (the normal's plane). Null when the stretches share no
        /// length or the first line runs across the direction; with onSideOnly, also when the
        /// second line lies, in the middle of the shared stretch, on the other side of the first
        /// than the side direction points to.
        /// </summary>
        public static Line GetCommonLine2(this Line line1, Line line2, XYZ normal, XYZ sideDirection, XYZ acrossDirection, bool onSideOnly)
        {
            if (line1 == null || line2 == null || acrossDirection == null || acrossDirection.IsZeroLength())
            {
                return null;
            }
            XYZ across = acrossDirection.Normalize();
            XYZ start = line1.GetEndPoint(0);
            XYZ end = line1.GetEndPoint(1);
            XYZ n = normal == null || normal.IsZeroLength() ? XYZ.Zero : normal.Normalize();
            Func<XYZ, XYZ> inPlane = p => p - n * (p - start).DotProduct(n);
            double s0 = 0;
            double s1 = (end - start).DotProduct(across);
            if (Math.Abs(s1) < 1e-6)
            {
                return null;
            }
            XYZ other0 = inPlane(line2.GetEndPoint(0));
            XYZ other1 = inPlane(line2.GetEndPoint(1));
            double a = (other0 - start).DotProduct(across);
            double b = (other1 - start).DotProduct(across);
            double from = Math.Max(Math.Min(s0, s1), Math.Min(a, b));
            double to = Math.Min(Math.Max(s0, s1), Math.Max(a, b));
            if (to - from <= 1e-6)
            {
                return null;
            }
            Func<double, XYZ> onLine1 = u => start + (end - start) * (u / s1);
            if (onSideOnly && sideDirection != null && Math.Abs(b - a) > 1e-9)
            {
                double middle = (from + to) / 2;
                XYZ middleOnLine2 = other0 + (other1 - other0) * ((middle - a) / (b - a));
                if ((middleOnLine2 - onLine1(middle)).DotProduct(sideDirection) < -1e-6)
                {
                    return null;
                }
            }
            XYZ p0 = onLine1(from);
            XYZ p1 = onLine1(to);
            return s1 > 0 ? NewLineBound(p0, p1) : NewLineBound(p1, p0);
        }

        /// <summary>
        /// A bound line between the points, or with bound false the infinite line through them.
        /// </summary>
        public static Line NewLine(XYZ start, XYZ end, bool bound)
        {
            return bound ? Line.CreateBound(start, end) : Line.CreateUnbound(start, end - start);
        }

        /// <summary>
        /// The shortest line that the host keeps, from the point along the direction; it stands for a
        /// place where no member lies.
        /// </summary>
        public static Line GetLineOfMinimalLength(Document doc, XYZ point, XYZ direction)
        {
            return Line.CreateBound(point, point + direction.Normalize() * MinimalLength);
        }

        /// <summary>
        /// The shortest line that the host keeps, along the direction with the point at its middle.
        /// </summary>
        public static Line GetLineOfMinimalLengthFromMidPoint(Document doc, XYZ point, XYZ direction)
        {
            var half = direction.Normalize() * (MinimalLength / 2);
            return Line.CreateBound(point - half, point + half);
        }

        /// <summary>
        /// The line with its end (0 start, 1 end) moved along it onto the plane, shortening or
        /// lengthening it; a line along the plane is kept.
        /// </summary>
        public static Line TrimExtendLineEndPointToPlane(Line line, Plane plane, int end = 0)
        {
            var point = LinePlaneIntersectionPoint(line, plane);
            if (point == null) return line;
            return end == 0 ? Line.CreateBound(point, line.GetEndPoint(1)) : Line.CreateBound(line.GetEndPoint(0), point);
        }

        /// <summary>
        /// The part of the line on the side of the plane that its normal points to: the end behind
        /// the plane moves onto it. With extendToPlane, a line wholly in front has its nearer end
        /// brought onto the plane.
        /// </summary>
        public static Line TrimLineToPlane(this Line line, Plane plane, bool extendToPlane)
        {
            var point = LinePlaneIntersectionPoint(line, plane);
            if (point == null) return line;
            double start = (line.GetEndPoint(0) - plane.Origin).DotProduct(plane.Normal);
            double end = (line.GetEndPoint(1) - plane.Origin).DotProduct(plane.Normal);
            if (start < 0 && end > 0) return Line.CreateBound(point, line.GetEndPoint(1));
            if (end < 0 && start > 0) return Line.CreateBound(line.GetEndPoint(0), point);
            if (extendToPlane && start >= 0 && end >= 0)
                return start <= end ? Line.CreateBound(point, line.GetEndPoint(1)) : Line.CreateBound(line.GetEndPoint(0), point);
            return line;
        }

        /// <summary>
        /// True when the lines, seen across the given direction (their offset along it left out),
        /// share at least a point.
        /// </summary>
        public static bool LinesHasCommonPoints(Line line1, Line line2, XYZ acrossDirection)
        {
            var axis = line1.Direction - acrossDirection.Normalize() * line1.Direction.DotProduct(acrossDirection.Normalize());
            if (axis.IsZeroLength()) return false;
            axis = axis.Normalize();
            double a0 = line1.GetEndPoint(0).DotProduct(axis), a1 = line1.GetEndPoint(1).DotProduct(axis);
            double b0 = line2.GetEndPoint(0).DotProduct(axis), b1 = line2.GetEndPoint(1).DotProduct(axis);
            return Math.Min(Math.Max(a0, a1), Math.Max(b0, b1)) >= Math.Max(Math.Min(a0, a1), Math.Min(b0, b1)) - 1e-9;
        }

        /// <summary>
        /// One line over two lines that lie on one line: from the first's start side to the far end,
        /// running as the first does.
        /// </summary>
        public static Line JoinLines(this Line line1, Line line2, XYZ normal)
        {
            var direction = line1.Direction;
            var points = new[] { line1.GetEndPoint(0), line1.GetEndPoint(1), line2.GetEndPoint(0), line2.GetEndPoint(1) }
                .OrderBy(x => x.DotProduct(direction)).ToList();
            return Line.CreateBound(points.First(), points.Last());
        }

        /// <summary>
        /// Twice the shortest line that the host makes (1/256 ft).
        /// </summary>
        private const double MinimalLength = 2.0 / 256.0;

        private static XYZ LinePlaneIntersectionPoint(Line line, Plane plane)
        {
            var direction = line.GetEndPoint(1) - line.GetEndPoint(0);
            double along = direction.DotProduct(plane.Normal);
            if (Math.Abs(along) < 1e-12) return null;
            double t = (plane.Origin - line.GetEndPoint(0)).DotProduct(plane.Normal) / along;
            return line.GetEndPoint(0) + direction * t;
        }

        public static bool IsLinesParallel(this Line line1, Line line2)
        {
            return VectorUtils.AreParallel(line1.Direction, line2.Direction);
        }

        /// <summary>
        /// The shortest distance in space between the two bound lines.
        /// </summary>
        public static double Distance3D(this Line line1, Line line2)
        {
            return Distance(line1, line2);
        }

        /// <summary>
        /// Which side of the line the point lies on, seen from above: 1 to the left of its direction, -1 to
        /// the right, 0 on the line.
        /// </summary>
        public static int PointSide(Line line, XYZ point)
        {
            double cross = line.Direction.CrossProduct(point - line.Origin).Z;
            return Math.Abs(cross) < 1e-9 ? 0 : Math.Sign(cross);
        }

        public static int GetCurveEndIndexCloserToPoint(this Line line, XYZ point)
        {
            return line.CloserEndToPoint(point);
        }

        /// <summary>
        /// Of the lines, the one farthest from this one; null when there are none.
        /// </summary>
        public static Line GetFarestLine(this Line line, IEnumerable<Line> lines)
        {
            return lines.OrderByDescending(l => Distance3D(line, l)).FirstOrDefault();
        }

        public static IEnumerable<XYZ> GetIntersections(this Line line, Face face)
        {
            return IntersectionUtils.GetIntersections(line, face);
        }

        public static XYZ GetLineMiddle(this Line line)
        {
            return GetCenter(line);
        }

        /// <summary>
        /// The end with the lower Z (the start when both are level).
        /// </summary>
        public static XYZ GetLowestPoint(this Line line)
        {
            return line.GetEndPoint(1).Z < line.GetEndPoint(0).Z ? line.GetEndPoint(1) : line.GetEndPoint(0);
        }

        /// <summary>
        /// The direction out of the line at the given end (away from the other end).
        /// </summary>
        public static XYZ GetVectorOfCurveFromEndPoint(this Line line, int end)
        {
            return (line.GetEndPoint(end) - line.GetEndPoint(1 - end)).Normalize();
        }

        /// <summary>
        /// The line with its end nearer the point moved out to the point.
        /// </summary>
        public static Line LengthenLineToPoint(this Line line, XYZ point)
        {
            return line.CloserEndToPoint(point) == 0
                ? Line.CreateBound(point, line.GetEndPoint(1))
                : Line.CreateBound(line.GetEndPoint(0), point);
        }

        /// <summary>
        /// The line, reversed when it runs against the positive direction of its vector.
        /// </summary>
        public static Line MakeLineToPositiveDirection(this Line line)
        {
            return line.Direction.IsAlmostEqualTo(line.GetVectorOfCurveByToPositiveDirection()) ? line : line.ReverseLine();
        }

        public static bool IsVertical(this Line line)
        {
            return line.IsLineVertical();
        }

        /// <summary>
        /// The line cut back (or lengthened) to the curves that cross it, seen along the normal: for
        /// each curve, the end of the line nearer to where the curve crosses it moves there. Curves
        /// that run along the line leave it as it is.
        /// </summary>
        public static Line TrimmLineToCurvesV2(Line line, List<Line> curves, XYZ normal)
        {
            XYZ start = line.GetEndPoint(0);
            XYZ end = line.GetEndPoint(1);
            XYZ direction = line.Direction;
            foreach (var curve in curves)
            {
                XYZ curveStart = curve.GetEndPoint(0) - normal * normal.DotProduct(curve.GetEndPoint(0) - start);
                XYZ curveDirection = curve.Direction - normal * normal.DotProduct(curve.Direction);
                double across = direction.CrossProduct(curveDirection).DotProduct(normal);
                if (System.Math.Abs(across) < 1e-9)
                {
                    continue;
                }
                XYZ crossing = start + direction * ((curveStart - start).CrossProduct(curveDirection).DotProduct(normal) / across);
                if (crossing.DistanceTo(start) < crossing.DistanceTo(end))
                {
                    start = crossing;
                }
                else
                {
                    end = crossing;
                }
            }
            return Line.CreateBound(start, end);
        }
    }
}
