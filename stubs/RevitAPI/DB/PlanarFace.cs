// Stand-in for Autodesk.Revit.DB.PlanarFace (Revit API): a planar face, here a rectangle given by
// its origin corner, two unit axes and its size along them.
using System;

namespace Autodesk.Revit.DB
{
    public class PlanarFace : Face
    {
        /// <summary>Stand-in: a rectangle from origin along xVector (width) and yVector (height).</summary>
        public PlanarFace(XYZ origin, XYZ xVector, XYZ yVector, double width, double height)
        {
            Origin = origin;
            XVector = xVector.Normalize();
            YVector = yVector.Normalize();
            Width = width;
            Height = height;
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
        public override Mesh Triangulate() =>
            new Mesh(new System.Collections.Generic.List<XYZ> { Origin, Evaluate(new UV(Width, 0)), Evaluate(new UV(Width, Height)), Evaluate(new UV(0, Height)) });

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
    }
}
