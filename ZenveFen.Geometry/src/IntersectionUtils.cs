using System;
using System.Collections.Generic;
using System.Linq;
using Autodesk.Revit.DB;

namespace ZenveFen.Geometry
{
    /// <summary>
    /// Where curves cross the faces of elements.
    /// </summary>
    public static class IntersectionUtils
    {
        private const double Tolerance = 1e-9;

        /// <summary>
        /// The point where the bound line really crosses the plane, end points included. Null when
        /// the line is parallel to the plane or would meet it only if extended.
        /// </summary>
        public static XYZ LinePlaneIntersectionRealNotProjection(Plane plane, Line line)
        {
            var start = line.GetEndPoint(0);
            var end = line.GetEndPoint(1);
            var startDistance = (start - plane.Origin).DotProduct(plane.Normal);
            var endDistance = (end - plane.Origin).DotProduct(plane.Normal);
            var span = startDistance - endDistance;
            if (Math.Abs(span) <= Tolerance)
                return null;

            var parameter = startDistance / span;
            if (parameter < -Tolerance || parameter > 1 + Tolerance)
                return null;

            return start + (end - start) * parameter;
        }

        /// <summary>
        /// The points where the curve crosses the faces of the element's solids, in the project's
        /// coordinates, ordered along the curve; faces receives the face of each point in the same
        /// order.
        /// </summary>
        public static List<XYZ> GetIntersections(Curve curve, Element element, ref List<Face> faces)
        {
            var solids = new List<Solid>();
            GeometryElement geometry = element.get_Geometry(new Options());
            if (geometry != null)
            {
                foreach (GeometryObject obj in geometry)
                {
                    if (obj is Solid solid) solids.Add(solid);
                    else if (obj is GeometryInstance instance) solids.AddRange(instance.GetInstanceGeometry().OfType<Solid>());
                }
            }
            return Intersect(curve, solids, ref faces);
        }

        /// <summary>
        /// As GetIntersections, with a curve given in the family's coordinates and the faces of
        /// the family's own geometry.
        /// </summary>
        public static List<XYZ> GetIntersectionsGeometryInstanceLocal(Line line, Element element, ref List<Face> faces)
        {
            var solids = new List<Solid>();
            GeometryElement geometry = element.get_Geometry(new Options());
            if (geometry != null)
            {
                foreach (GeometryInstance instance in geometry.OfType<GeometryInstance>())
                {
                    solids.AddRange(instance.GetSymbolGeometry().OfType<Solid>());
                }
            }
            return Intersect(line, solids, ref faces);
        }

        private static List<XYZ> Intersect(Curve curve, List<Solid> solids, ref List<Face> faces)
        {
            var hits = new List<(double Parameter, XYZ Point, Face Face)>();
            foreach (Solid solid in solids)
            {
                foreach (Face face in solid.Faces)
                {
                    IntersectionResultArray results;
                    if (face.Intersect(curve, out results) != SetComparisonResult.Overlap || results == null) continue;
                    foreach (IntersectionResult result in results)
                    {
                        hits.Add((curve.Project(result.XYZPoint).Parameter, result.XYZPoint, face));
                    }
                }
            }
            hits = hits.OrderBy(h => h.Parameter).ToList();
            faces = hits.Select(h => h.Face).ToList();
            return hits.Select(h => h.Point).ToList();
        }

        /// <summary>
        /// The first point where the two curves meet; null when they do not.
        /// </summary>
        public static XYZ GetCurvesIntersectionPoint(this Curve curve1, Curve curve2)
        {
            if (curve1 == null || curve2 == null ||
                curve1.Intersect(curve2, out IntersectionResultArray results) != SetComparisonResult.Overlap ||
                results == null || results.Size == 0)
            {
                return null;
            }

            return results[0].XYZPoint;
        }
        /// <summary>
        /// The first point where the two curves meet, both first projected onto the plane when one
        /// is given; null when they do not meet.
        /// </summary>
        public static XYZ GetCurvesIntersectionPoint(this Curve curve1, Curve curve2, Plane projectionPlane)
        {
            if (projectionPlane != null && curve1 != null && curve2 != null)
            {
                curve1 = ProjectionUtils.CurveProjectionOnPlane(curve1, projectionPlane);
                curve2 = ProjectionUtils.CurveProjectionOnPlane(curve2, projectionPlane);
            }
            return GetCurvesIntersectionPoint(curve1, curve2);
        }

        /// <summary>The faces that the curve crosses, each with the first point where it does.</summary>
        public static List<Tuple<Face, XYZ>> GetIntersectingFaces(Curve curve, List<Face> faces)
        {
            var result = new List<Tuple<Face, XYZ>>();
            foreach (var face in faces ?? new List<Face>())
            {
                if (face != null && face.Intersect(curve, out IntersectionResultArray results) == SetComparisonResult.Overlap &&
                    results != null && results.Size > 0)
                {
                    result.Add(Tuple.Create(face, results[0].XYZPoint));
                }
            }
            return result;
        }

        /// <summary>Where the two curves meet once projected onto the plane (as GetCurvesIntersectionPoint with a plane).</summary>
        public static XYZ GetCurvesIntersectionPointOnPlane(Plane plane, Curve curve1, Curve curve2)
        {
            return GetCurvesIntersectionPoint(curve1, curve2, plane);
        }

        /// <summary>Where the line meets each of the other lines, within their bounds (see GetIntersectPointsReal).</summary>
        public static List<XYZ> FindLineIntersectionsReal(Line line, List<Line> lines)
        {
            return lines.SelectMany(other => GetIntersectPointsReal(line, other)).ToList();
        }

        /// <summary>The same; the document is where a check would draw, and nothing is drawn.</summary>
        public static List<XYZ> FindLineIntersectionsReal(Line line, List<Line> lines, Document doc) => FindLineIntersectionsReal(line, lines);

        /// <summary>
        /// Every point where the two curves meet; none when they do not.
        /// </summary>
        public static List<XYZ> GetIntersectPointsReal(Curve curve1, Curve curve2)
        {
            var points = new List<XYZ>();
            if (curve1 == null || curve2 == null ||
                curve1.Intersect(curve2, out IntersectionResultArray results) != SetComparisonResult.Overlap || results == null)
            {
                return points;
            }
            for (int i = 0; i < results.Size; i++)
            {
                points.Add(results[i].XYZPoint);
            }
            return points;
        }

        /// <summary>
        /// True when the two curves, both projected onto the plane, meet, overlap or lie one within
        /// the other.
        /// </summary>
        public static bool IsCurvesIntersectingInAnyWayOnPlane(this Curve curve1, Curve curve2, Plane plane)
        {
            if (curve1 == null || curve2 == null || plane == null)
            {
                return false;
            }
            Curve projected1 = ProjectionUtils.CurveProjectionOnPlane(curve1, plane);
            Curve projected2 = ProjectionUtils.CurveProjectionOnPlane(curve2, plane);
            return projected1 != null && projected2 != null && projected1.Intersect(projected2) != SetComparisonResult.Disjoint;
        }

        /// <summary>
        /// The unbound line where the two planes meet; null when they are parallel.
        /// </summary>
        public static Line PlanePlaneIntersection(Plane plane1, Plane plane2)
        {
            XYZ direction = plane1.Normal.CrossProduct(plane2.Normal);
            if (direction.GetLength() < Tolerance)
            {
                return null;
            }
            // The point of the line nearest the first plane's origin: the origin moved within the
            // first plane, across the line, until it lies on the second plane.
            XYZ across = direction.CrossProduct(plane1.Normal).Normalize();
            double along = across.DotProduct(plane2.Normal);
            XYZ point = plane1.Origin + across * ((plane2.Origin - plane1.Origin).DotProduct(plane2.Normal) / along);
            return Line.CreateUnbound(point, direction.Normalize());
        }

        /// <summary>
        /// The point where the line crosses the plane; with unbound, where its endless extension
        /// does (an unbound line always). Null when the curve is no line, is parallel to the plane, or (bound) ends before it.
        /// </summary>
        public static XYZ CurvePlaneIntersection(this Curve curve, Plane plane, bool unbound = false)
        {
            Line line = curve as Line;
            if (line == null)
            {
                return null;
            }
            if (!unbound && line.IsBound)
            {
                return LinePlaneIntersectionRealNotProjection(plane, line);
            }
            double along = line.Direction.DotProduct(plane.Normal);
            if (Math.Abs(along) < Tolerance)
            {
                return null;
            }
            return line.Origin + line.Direction * ((plane.Origin - line.Origin).DotProduct(plane.Normal) / along);
        }

        /// <summary>How the two curves meet, as Revit's intersection reports it.</summary>
        public static SetComparisonResult GetCurvesIntersectionSetComparisonResult(Curve curve1, Curve curve2)
        {
            IntersectionResultArray results;
            return curve1.Intersect(curve2, out results);
        }

        /// <summary>True for any result but Disjoint: the curves cross, touch or overlap.</summary>
        public static bool IsIntersectingAnyWay(SetComparisonResult result)
        {
            return result != SetComparisonResult.Disjoint;
        }

        /// <summary>True when the curves cross, touch or overlap.</summary>
        public static bool IsCurvesIntersectingInAnyWay(this Curve curve1, Curve curve2)
        {
            return IsIntersectingAnyWay(GetCurvesIntersectionSetComparisonResult(curve1, curve2));
        }

        /// <summary>
        /// Where the two lines, taken into the plane (an unbound one, as the extension of an opening's
        /// sill passes it, stays unbound), cross within their bounds; null when they miss or run
        /// parallel there.
        /// </summary>
        public static XYZ GetLinesIntersectionPointOnPlane(this Plane plane, Line line1, Line line2)
        {
            Line Project(Line line)
            {
                if (!line.IsBound) return ProjectionUtils.CurveProjectionOnPlane(line, plane) as Line;
                var start = ProjectionUtils.PointProjectionOnPlane(plane, line.GetEndPoint(0));
                var end = ProjectionUtils.PointProjectionOnPlane(plane, line.GetEndPoint(1));
                return start.IsAlmostEqualTo(end) ? null : Line.CreateBound(start, end);
            }
            var projected1 = Project(line1);
            var projected2 = Project(line2);
            if (projected1 == null || projected2 == null || projected1.Direction.CrossProduct(projected2.Direction).IsZeroLength())
            {
                return null;
            }
            return projected1.GetLinesIntersectionPoint(projected2);
        }

        /// <summary>The points where the line meets the faces of the element; the faces met are added to the list.</summary>
        public static List<XYZ> FindIntersectionsMethod(Line line, Element element, ref List<Face> faces)
        {
            return GetIntersections(line, element, ref faces);
        }

        /// <summary>
        /// The point where the endless line through the line crosses the plane; null when they are
        /// parallel.
        /// </summary>
        public static XYZ LinePlaneIntersection(Plane plane, Line line)
        {
            return CurvePlaneIntersection(line, plane, true);
        }

        /// <summary>
        /// The first point where the two curves meet; null when they do not.
        /// </summary>
        public static XYZ GetIntersectPointFirst(Curve curve1, Curve curve2)
        {
            return GetCurvesIntersectionPoint(curve1, curve2);
        }

        /// <summary>
        /// As GetIntersections: the points where the curve crosses the element's faces.
        /// </summary>
        public static List<XYZ> FindIntersectionsMethod(this Curve curve, Element element, ref List<Face> faces)
        {
            return GetIntersections(curve, element, ref faces);
        }

        /// <summary>
        /// The points where the curve crosses the face; null when it misses it.
        /// </summary>
        public static List<XYZ> FindIntersectionMethod(Curve curve, Face face)
        {
            if (face.Intersect(curve, out IntersectionResultArray results) != SetComparisonResult.Overlap || results == null)
                return null;
            var points = new List<XYZ>();
            for (int i = 0; i < results.Size; i++)
                points.Add(results[i].XYZPoint);
            return points;
        }

        /// <summary>
        /// True when the first curve lies wholly on the second (both its ends on it).
        /// </summary>
        public static bool IsCurvesSubsetOrEqual(Curve curve, Curve onCurve)
        {
            return curve != null && onCurve != null
                   && onCurve.Distance(curve.GetEndPoint(0)) < 1e-6 && onCurve.Distance(curve.GetEndPoint(1)) < 1e-6;
        }

        /// <summary>
        /// Where the curve, taken as unbound, crosses the plane: for a line the one point; for an
        /// arc, of the points where its circle crosses, the one nearest an end of the original
        /// curve. Null when they don't cross.
        /// </summary>
        public static XYZ CurvePlaneIntersection(Curve curve, Plane plane, Curve original)
        {
            if (curve is Line)
            {
                return CurvePlaneIntersection(curve, plane, true);
            }

            if (!(curve is Arc arc))
            {
                return null;
            }

            var points = CircleCrossings(arc, plane);
            var ends = original != null && original.IsBound
                ? new[] { original.GetEndPoint(0), original.GetEndPoint(1) }
                : new[] { arc.Evaluate(0.5, true) };
            return points.OrderBy(p => ends.Min(e => e.DistanceTo(p))).FirstOrDefault();
        }

        /// <summary>
        /// Where the curve crosses the plane, the crossing nearest the point: a line as the
        /// overload without the point; an arc where it crosses, or where its circle does when the
        /// arc is unbound or unbound is asked. Null when they don't cross.
        /// </summary>
        public static XYZ CurvePlaneIntersection(Curve curve, Plane plane, XYZ nearPoint, bool unbound)
        {
            if (curve is Line)
            {
                return CurvePlaneIntersection(curve, plane, unbound);
            }

            if (!(curve is Arc arc))
            {
                return null;
            }

            var points = CircleCrossings(arc, plane);
            if (arc.IsBound && !unbound)
            {
                points = points.Where(p => arc.Distance(p) < Tolerance).ToList();
            }
            return points.OrderBy(p => nearPoint == null ? 0 : p.DistanceTo(nearPoint)).FirstOrDefault();
        }

        /// <summary>The points where the arc's circle crosses the plane; none when they don't cross.</summary>
        private static List<XYZ> CircleCrossings(Arc arc, Plane plane)
        {
            XYZ n = plane.Normal;
            double a = arc.XDirection.DotProduct(n) * arc.Radius;
            double b = arc.YDirection.DotProduct(n) * arc.Radius;
            double c = (plane.Origin - arc.Center).DotProduct(n);
            double r = Math.Sqrt(a * a + b * b);
            if (r < Tolerance || Math.Abs(c) > r)
            {
                return new List<XYZ>();
            }

            double phase = Math.Atan2(b, a);
            double spread = Math.Acos(Math.Max(-1, Math.Min(1, c / r)));
            return new[] { phase + spread, phase - spread }
                .Select(t => arc.Center + arc.XDirection * (arc.Radius * Math.Cos(t)) + arc.YDirection * (arc.Radius * Math.Sin(t)))
                .ToList();
        }

        /// <summary>The points where the curve meets the face.</summary>
        public static List<XYZ> GetIntersections(Curve curve, Face face)
        {
            var result = new List<XYZ>();
            if (curve != null && face != null && face.Intersect(curve, out IntersectionResultArray hits) == SetComparisonResult.Overlap && hits != null)
            {
                foreach (IntersectionResult hit in hits)
                {
                    result.Add(hit.XYZPoint);
                }
            }

            return result;
        }

        /// <summary>
        /// Where the line meets each face of the element, in model space, with the face.
        /// </summary>
        public static List<Tuple<XYZ, FaceAndTransfom>> FindIntersectionsWithFaces(Line line, Element element, Options options = null)
        {
            return FaceUtils.GetFacesAll(element, options ?? new Options { ComputeReferences = true }, true)
                .SelectMany(face => face.GetIntersections(line).Select(point => Tuple.Create(point, face)))
                .ToList();
        }
    }
}
