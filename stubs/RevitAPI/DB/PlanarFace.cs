// Stand-in for Autodesk.Revit.DB.PlanarFace (Revit API): a planar face given by its origin, two unit
// axes in its plane and its edge loops (the outer loop counterclockwise about the normal, inner loops
// clockwise); a rectangle, or any outline of lines with holes.
using System;
using System.Collections.Generic;
using System.Linq;

namespace Autodesk.Revit.DB
{
    public class PlanarFace : Face
    {
        private const double Tolerance = 1e-9;

        /// <summary>Stand-in: a rectangle from origin along xVector (width) and yVector (height).</summary>
        public PlanarFace(XYZ origin, XYZ xVector, XYZ yVector, double width, double height)
            : this(origin, xVector, yVector, new[] { RectangleLoop(origin, xVector.Normalize() * width, yVector.Normalize() * height) })
        {
        }

        /// <summary>Stand-in: a face of the given normal bounded by the loops.</summary>
        internal PlanarFace(XYZ faceNormal, IEnumerable<CurveLoop> loops)
            : this(loops.First().First().GetEndPoint(0), DirectionOf(loops.First().First()), faceNormal.CrossProduct(DirectionOf(loops.First().First())), loops)
        {
        }

        private PlanarFace(XYZ origin, XYZ xVector, XYZ yVector, IEnumerable<CurveLoop> loops)
        {
            Origin = origin;
            XVector = xVector.Normalize();
            YVector = yVector.Normalize();
            foreach (CurveLoop loop in loops)
            {
                var edges = new EdgeArray();
                foreach (Curve curve in loop) { var edge = new Edge(curve); edge.Faces[0] = this; edges.Append(edge); }
                EdgeLoops.Append(edges);
            }
            List<UV> points = Polygons().SelectMany(p => p).ToList();
            Width = points.Max(p => p.U) - points.Min(p => p.U);
            Height = points.Max(p => p.V) - points.Min(p => p.V);
        }

        public XYZ Origin { get; }
        public XYZ XVector { get; }
        public XYZ YVector { get; }
        public XYZ FaceNormal => XVector.CrossProduct(YVector).Normalize();

        /// <summary>Stand-in: the extent of the face along XVector and along YVector.</summary>
        public double Width { get; }
        public double Height { get; }

        /// <summary>The signed areas of the loops about the normal add up to the outer area less the holes.</summary>
        public override double Area => Polygons().Sum(polygon =>
            Enumerable.Range(0, polygon.Count).Sum(i =>
                polygon[i].U * polygon[(i + 1) % polygon.Count].V - polygon[(i + 1) % polygon.Count].U * polygon[i].V) / 2);

        public override XYZ Evaluate(UV point) => Origin + XVector * point.U + YVector * point.V;

        public override XYZ ComputeNormal(UV point) => FaceNormal;

        /// <summary>On an edge, or inside an odd number of loops.</summary>
        public bool IsInside(UV point)
        {
            bool inside = false;
            foreach (List<UV> polygon in Polygons())
            {
                for (int i = 0; i < polygon.Count; i++)
                {
                    UV a = polygon[i], b = polygon[(i + 1) % polygon.Count];
                    if (DistanceToSegment(point, a, b) <= Tolerance) return true;
                    if ((a.V > point.V) != (b.V > point.V) && point.U < a.U + (point.V - a.V) * (b.U - a.U) / (b.V - a.V))
                        inside = !inside;
                }
            }
            return inside;
        }

        /// <summary>A triangulation of a flat face uses the points of its edge loops as its vertices.</summary>
        public override Mesh Triangulate() => new Mesh(Corners);

        public override IntersectionResult Project(XYZ point)
        {
            var v = point - Origin;
            var uv = new UV(v.DotProduct(XVector), v.DotProduct(YVector));
            if (!IsInside(uv))
            {
                return null;
            }
            var projected = Evaluate(uv);
            return new IntersectionResult(projected, 0, Math.Abs(v.DotProduct(FaceNormal))) { UVPoint = uv };
        }

        /// <summary>A line crosses the face in one point, on the line's bound part, within the face.</summary>
        public override SetComparisonResult Intersect(Curve curve, out IntersectionResultArray results)
        {
            results = new IntersectionResultArray();
            Line line = curve as Line;
            if (line == null) throw new NotSupportedException("The stand-in intersects faces with lines only.");
            double along = line.Direction.DotProduct(FaceNormal);
            if (Math.Abs(along) < Tolerance) return SetComparisonResult.Disjoint;
            double parameter = (Origin - line.Origin).DotProduct(FaceNormal) / along;
            if (line.IsBound && (parameter < line.GetEndParameter(0) - Tolerance || parameter > line.GetEndParameter(1) + Tolerance))
                return SetComparisonResult.Disjoint;
            XYZ point = line.Origin + line.Direction * parameter;
            XYZ v = point - Origin;
            if (!IsInside(new UV(v.DotProduct(XVector), v.DotProduct(YVector)))) return SetComparisonResult.Disjoint;
            results.Append(new IntersectionResult(point, parameter, 0));
            return SetComparisonResult.Overlap;
        }

        /// <summary>Stand-in: the rectangle through the corners, given counterclockwise about the outward normal.</summary>
        internal static PlanarFace FromCorners(IList<XYZ> corners) =>
            new PlanarFace(corners[0], corners[1] - corners[0], corners[3] - corners[0],
                corners[0].DistanceTo(corners[1]), corners[0].DistanceTo(corners[3]));

        /// <summary>Stand-in: the same face moved by the transform.</summary>
        internal PlanarFace CreateTransformed(Transform transform)
        {
            var moved = new PlanarFace(transform.OfPoint(Origin), transform.OfVector(XVector), transform.OfVector(YVector),
                GetEdgesAsCurveLoops().Select(loop => CurveLoop.Create(loop.Select(c => c.CreateTransformed(transform)).ToList())).ToList()) { Reference = Reference };
            // The moved edges keep the references of the edges they come from.
            List<Edge> edges = EdgeLoops.Cast<EdgeArray>().SelectMany(loop => loop.Cast<Edge>()).ToList();
            List<Edge> movedEdges = moved.EdgeLoops.Cast<EdgeArray>().SelectMany(loop => loop.Cast<Edge>()).ToList();
            for (int i = 0; i < edges.Count; i++)
                movedEdges[i].Reference = edges[i].Reference;
            return moved;
        }

        /// <summary>Stand-in: the points of the edge loops in their order; a rectangle's four corners, counterclockwise about the normal.</summary>
        internal IList<XYZ> Corners => Polygons().SelectMany(p => p).Select(Evaluate).ToList();

        /// <summary>Each loop as the points of its tessellation (each curve's last point left to the next curve), in the face's UV.</summary>
        private List<List<UV>> Polygons() =>
            GetEdgesAsCurveLoops().Select(loop => loop.SelectMany(c => c.Tessellate().Reverse().Skip(1).Reverse()).Select(ToUV).ToList()).ToList();

        private UV ToUV(XYZ point)
        {
            var v = point - Origin;
            return new UV(v.DotProduct(XVector), v.DotProduct(YVector));
        }

        private static double DistanceToSegment(UV p, UV a, UV b)
        {
            double du = b.U - a.U, dv = b.V - a.V;
            double t = Math.Max(0, Math.Min(1, ((p.U - a.U) * du + (p.V - a.V) * dv) / (du * du + dv * dv)));
            double eu = a.U + t * du - p.U, ev = a.V + t * dv - p.V;
            return Math.Sqrt(eu * eu + ev * ev);
        }

        private static XYZ DirectionOf(Curve curve) => (curve.GetEndPoint(1) - curve.GetEndPoint(0)).Normalize();

        private static CurveLoop RectangleLoop(XYZ origin, XYZ width, XYZ height) =>
            CurveLoop.Create(new List<Curve>
            {
                Line.CreateBound(origin, origin + width),
                Line.CreateBound(origin + width, origin + width + height),
                Line.CreateBound(origin + width + height, origin + height),
                Line.CreateBound(origin + height, origin)
            });
    }
}
