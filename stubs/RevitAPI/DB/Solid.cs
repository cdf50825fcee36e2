// Stand-in for Autodesk.Revit.DB.Solid (Revit API): a closed body of planar faces; the stand-in
// builds boxes.
using System;
using System.Collections.Generic;
using System.Linq;

namespace Autodesk.Revit.DB
{
    public class Solid : GeometryObject
    {
        internal Solid(IEnumerable<Face> faces)
        {
            Faces = new FaceArray(faces);
        }

        public FaceArray Faces { get; }

        /// <summary>The volume enclosed by the faces (outward normals): a third of the sum, over the
        /// faces, of area times the distance of the face's plane from the origin along its normal.</summary>
        public double Volume => Faces.Cast<PlanarFace>().Sum(f => f.Area * f.Origin.DotProduct(f.FaceNormal)) / 3;

        /// <summary>
        /// The centre of the enclosed volume: the tetrahedra from the origin to the triangles of
        /// each loop of each face (a fan of its corners; a hole's run the other way), weighted by their signed volumes.
        /// </summary>
        public XYZ ComputeCentroid()
        {
            double volume = 0;
            XYZ moment = XYZ.Zero;
            foreach (CurveLoop loop in Faces.Cast<PlanarFace>().SelectMany(f => f.GetEdgesAsCurveLoops()))
            {
                var corners = loop.SelectMany(c => c.Tessellate().Skip(1)).ToList();
                for (int i = 1; i + 1 < corners.Count; i++)
                {
                    XYZ a = corners[0], b = corners[i], c = corners[i + 1];
                    double v = a.DotProduct(b.CrossProduct(c)) / 6;
                    volume += v;
                    moment += (a + b + c) * (v / 4);
                }
            }
            return Math.Abs(volume) < 1e-12 ? XYZ.Zero : moment / volume;
        }

        /// <summary>
        /// Stand-in: the box between min and max, placed by the transform, its faces with outward
        /// normals in the order -X, +X, -Y, +Y, -Z, +Z of the box.
        /// </summary>
        internal static Solid CreateBox(XYZ min, XYZ max, Transform transform)
        {
            XYZ P(int i, int j, int k) => transform.OfPoint(new XYZ(i == 0 ? min.X : max.X, j == 0 ? min.Y : max.Y, k == 0 ? min.Z : max.Z));
            return new Solid(new Face[]
            {
                PlanarFace.FromCorners(new[] { P(0, 0, 0), P(0, 0, 1), P(0, 1, 1), P(0, 1, 0) }),
                PlanarFace.FromCorners(new[] { P(1, 0, 0), P(1, 1, 0), P(1, 1, 1), P(1, 0, 1) }),
                PlanarFace.FromCorners(new[] { P(0, 0, 0), P(1, 0, 0), P(1, 0, 1), P(0, 0, 1) }),
                PlanarFace.FromCorners(new[] { P(0, 1, 0), P(0, 1, 1), P(1, 1, 1), P(1, 1, 0) }),
                PlanarFace.FromCorners(new[] { P(0, 0, 0), P(0, 1, 0), P(1, 1, 0), P(1, 0, 0) }),
                PlanarFace.FromCorners(new[] { P(0, 0, 1), P(1, 0, 1), P(1, 1, 1), P(0, 1, 1) }),
            });
        }

        /// <summary>
        /// The pieces of the line inside (or outside) the solid. In a convex solid the inside is where
        /// the line stands behind every face's plane; it clips lines only.
        /// </summary>
        public SolidCurveIntersection IntersectWithCurve(Curve curve, SolidCurveIntersectionOptions options)
        {
            Line line = curve as Line;
            if (line == null) throw new Autodesk.Revit.Exceptions.ArgumentException("The stand-in clips lines only.");
            XYZ start = line.GetEndPoint(0), end = line.GetEndPoint(1), direction = end - start;
            if (Faces.Cast<PlanarFace>().Any(f => Corners.Any(p => (p - f.Origin).DotProduct(f.FaceNormal) > 1e-9)))
                return IntersectNonConvex(line, options);
            double from = 0, to = 1;
            foreach (PlanarFace face in Faces)
            {
                double atStart = (start - face.Origin).DotProduct(face.FaceNormal);
                double along = direction.DotProduct(face.FaceNormal);
                if (System.Math.Abs(along) < 1e-12)
                {
                    if (atStart > 1e-9) { from = 1; to = 0; }
                    continue;
                }
                double t = -atStart / along;
                if (along < 0) from = System.Math.Max(from, t);
                else to = System.Math.Min(to, t);
            }
            var pieces = new List<Curve>();
            XYZ At(double t) => start + direction * t;
            bool inside = (to - from) * line.Length > Line.ShortCurveTolerance;
            if (options.ResultType == SolidCurveIntersectionMode.CurveSegmentsInside)
            {
                if (inside) pieces.Add(Line.CreateBound(At(from), At(to)));
            }
            else if (!inside) pieces.Add(line.Clone());
            else
            {
                if (from * line.Length > Line.ShortCurveTolerance) pieces.Add(Line.CreateBound(start, At(from)));
                if ((1 - to) * line.Length > Line.ShortCurveTolerance) pieces.Add(Line.CreateBound(At(to), end));
            }
            return new SolidCurveIntersection(pieces);
        }

        /// <summary>
        /// Stand-in: a solid that is not convex (with holes, or a boolean's pieces) cuts the line where it
        /// crosses its faces; a stretch between two crossings is inside when its middle is.
        /// </summary>
        private SolidCurveIntersection IntersectNonConvex(Line line, SolidCurveIntersectionOptions options)
        {
            var cuts = new List<double> { 0, line.Length };
            foreach (Face face in Faces)
            {
                face.Intersect(line, out IntersectionResultArray results);
                foreach (IntersectionResult result in results) cuts.Add(result.Parameter - line.GetEndParameter(0));
            }
            cuts = cuts.OrderBy(t => t).ToList();
            var pieces = new List<Curve>();
            bool wantInside = options.ResultType == SolidCurveIntersectionMode.CurveSegmentsInside;
            XYZ At(double t) => line.Evaluate(line.GetEndParameter(0) + t, false);
            double? pieceStart = null;
            for (int i = 0; i + 1 < cuts.Count; i++)
            {
                if (cuts[i + 1] - cuts[i] <= Line.ShortCurveTolerance) continue;
                bool keep = ElementIntersectsSolidFilter.Contains(this, At((cuts[i] + cuts[i + 1]) / 2)) == wantInside;
                if (keep && pieceStart == null) pieceStart = cuts[i];
                if (!keep && pieceStart != null) { pieces.Add(Line.CreateBound(At(pieceStart.Value), At(cuts[i]))); pieceStart = null; }
            }
            if (pieceStart != null) pieces.Add(Line.CreateBound(At(pieceStart.Value), line.GetEndPoint(1)));
            return new SolidCurveIntersection(pieces);
        }

        /// <summary>
        /// Stand-in: the part of the (convex) solid on the side of the plane where normal·x is at most
        /// offset; null when nothing of the solid lies there. Each face is cut by the plane, and the
        /// plane closes the cut with a new face.
        /// </summary>
        internal Solid ClipByPlane(XYZ normal, double offset)
        {
            const double tolerance = 1e-9;
            var faces = new List<Face>();
            var capPoints = new List<XYZ>();
            bool anyRemoved = false;
            foreach (PlanarFace face in Faces)
            {
                List<XYZ> polygon = face.GetEdgesAsCurveLoops().First().Select(c => c.GetEndPoint(0)).ToList();
                var kept = new List<XYZ>();
                for (int i = 0; i < polygon.Count; i++)
                {
                    XYZ a = polygon[i], b = polygon[(i + 1) % polygon.Count];
                    double da = a.DotProduct(normal) - offset, db = b.DotProduct(normal) - offset;
                    if (da <= tolerance) kept.Add(a);
                    else anyRemoved = true;
                    if ((da < -tolerance && db > tolerance) || (da > tolerance && db < -tolerance))
                    {
                        XYZ crossing = a + (b - a) * (da / (da - db));
                        kept.Add(crossing);
                        capPoints.Add(crossing);
                    }
                    else if (Math.Abs(da) <= tolerance) capPoints.Add(a);
                }
                kept = kept.Where((p, i) => p.DistanceTo(kept[(i + 1) % kept.Count]) > tolerance).ToList();
                if (kept.Count >= 3) faces.Add(PolygonFace(face.FaceNormal, kept));
            }
            if (faces.Count == 0) return null;
            if (!anyRemoved) return new Solid(faces);
            List<XYZ> cap = capPoints.Where((p, i) => capPoints.Take(i).All(q => q.DistanceTo(p) > 1e-7)).ToList();
            if (cap.Count >= 3)
            {
                XYZ centre = cap.Aggregate(XYZ.Zero, (sum, p) => sum + p) / cap.Count;
                XYZ u = (cap[0] - centre).Normalize(), v = normal.CrossProduct(u);
                cap = cap.OrderBy(p => Math.Atan2((p - centre).DotProduct(v), (p - centre).DotProduct(u))).ToList();
                faces.Add(PolygonFace(normal, cap));
            }
            return new Solid(faces);
        }

        /// <summary>Stand-in: a face of the given outward normal bounded by the polygon (turned counterclockwise about the normal).</summary>
        private static PlanarFace PolygonFace(XYZ normal, List<XYZ> polygon)
        {
            XYZ turn = XYZ.Zero;
            for (int i = 0; i < polygon.Count; i++) turn = turn + polygon[i].CrossProduct(polygon[(i + 1) % polygon.Count]);
            if (turn.DotProduct(normal) < 0) polygon.Reverse();
            var loop = CurveLoop.Create(polygon.Select((p, i) => (Curve)Line.CreateBound(p, polygon[(i + 1) % polygon.Count])).ToList());
            return new PlanarFace(normal, new[] { loop });
        }

        internal Solid CreateTransformed(Transform transform) =>
            new Solid(Faces.Cast<PlanarFace>().Select(f => (Face)f.CreateTransformed(transform)));

        /// <summary>Stand-in: the corners of all faces.</summary>
        internal IEnumerable<XYZ> Corners => Faces.Cast<PlanarFace>().SelectMany(f => f.Corners);

        /// <summary>
        /// Stand-in: gives each face and each edge a reference to its place in the element's
        /// geometry, as Revit does when references are computed.
        /// </summary>
        internal Solid WithReferences(Element element)
        {
            foreach (Face face in Faces)
            {
                face.Reference = new Reference(element.Id, ElementReferenceType.REFERENCE_TYPE_SURFACE, face);
                foreach (EdgeArray loop in face.EdgeLoops)
                    foreach (Edge edge in loop)
                        edge.Reference = new Reference(element.Id, ElementReferenceType.REFERENCE_TYPE_LINEAR, edge);
            }
            return this;
        }
    }
}
