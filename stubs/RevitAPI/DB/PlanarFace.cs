// Stand-in for Autodesk.Revit.DB.PlanarFace (Revit API): a flat face bounded by one convex loop of
// straight edges.
using System;
using System.Collections.Generic;
using System.Linq;

namespace Autodesk.Revit.DB
{
    public class PlanarFace : Face
    {
        private const double Tolerance = 1.0e-9;
        private readonly List<XYZ> _corners;

        /// <summary>
        /// Stand-in: the face through the corners, given counterclockwise about the outward normal;
        /// XVector runs from the first corner to the second.
        /// </summary>
        public PlanarFace(IList<XYZ> corners)
        {
            _corners = corners.ToList();
            Origin = _corners[0];
            XVector = (_corners[1] - _corners[0]).Normalize();
            FaceNormal = XVector.CrossProduct(_corners[2] - _corners[1]).Normalize();
            YVector = FaceNormal.CrossProduct(XVector);
            var loop = new EdgeArray();
            for (int i = 0; i < _corners.Count; i++)
            {
                loop.Append(new Edge(Line.CreateBound(_corners[i], _corners[(i + 1) % _corners.Count])));
            }
            EdgeLoops.Append(loop);
        }

        public XYZ Origin { get; }
        public XYZ FaceNormal { get; }
        public XYZ XVector { get; }
        public XYZ YVector { get; }

        /// <summary>Stand-in: the same face moved by the transform.</summary>
        internal PlanarFace CreateTransformed(Transform transform) =>
            new PlanarFace(_corners.Select(transform.OfPoint).ToList()) { Reference = Reference };

        internal IList<XYZ> Corners => _corners;

        /// <summary>The corners, which make a fan of triangles over the convex face.</summary>
        public override Mesh Triangulate() => new Mesh(_corners.ToList());

        /// <summary>A line crosses the face in one point, on the line's bound part, within the edges.</summary>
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
            for (int i = 0; i < _corners.Count; i++)
            {
                XYZ edge = _corners[(i + 1) % _corners.Count] - _corners[i];
                if (edge.CrossProduct(point - _corners[i]).DotProduct(FaceNormal) < -Tolerance) return SetComparisonResult.Disjoint;
            }
            results.Append(new IntersectionResult(point, parameter, 0));
            return SetComparisonResult.Overlap;
        }
    }
}
