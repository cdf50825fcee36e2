// Stand-in for Autodesk.Revit.DB.PlanarFace (Revit API): a planar face, here a rectangle given by
// its origin corner, two unit axes and its size along them.
using System;
using System.Collections.Generic;

namespace Autodesk.Revit.DB
{
    public class PlanarFace : Face
    {
        private const double Tolerance = 1e-9;

        /// <summary>Stand-in: a rectangle from origin along xVector (width) and yVector (height).</summary>
        public PlanarFace(XYZ origin, XYZ xVector, XYZ yVector, double width, double height)
        {
            Origin = origin;
            XVector = xVector.Normalize();
            YVector = yVector.Normalize();
            Width = width;
            Height = height;
            var loop = new EdgeArray();
            IList<XYZ> corners = Corners;
            for (int i = 0; i < corners.Count; i++)
            {
                loop.Append(new Edge(Line.CreateBound(corners[i], corners[(i + 1) % corners.Count])));
            }
            EdgeLoops.Append(loop);
        }

        public XYZ Origin { get; }
        public XYZ XVector { get; }
        public XYZ YVector { get; }
        public XYZ FaceNormal => XVector.CrossProduct(YVector).Normalize();

        public double Width { get; }
        public double Height { get; }

        public override double Area => Width * Height;

        public override XYZ Evaluate(UV point) => Origin + XVector * point.U + YVector * point.V;

        public override XYZ ComputeNormal(UV point) => FaceNormal;

        public override bool IsInside(UV point) =>
            point.U >= -1e-9 && point.U <= Width + 1e-9 && point.V >= -1e-9 && point.V <= Height + 1e-9;

        /// <summary>The rectangle as two triangles.</summary>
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

        /// <summary>A line crosses the face in one point, on the line's bound part, within the rectangle.</summary>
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
        internal PlanarFace CreateTransformed(Transform transform) =>
            new PlanarFace(transform.OfPoint(Origin), transform.OfVector(XVector), transform.OfVector(YVector), Width, Height) { Reference = Reference };

        /// <summary>Stand-in: the four corners, counterclockwise about the normal.</summary>
        internal IList<XYZ> Corners => new List<XYZ> { Origin, Evaluate(new UV(Width, 0)), Evaluate(new UV(Width, Height)), Evaluate(new UV(0, Height)) };
    }
}
