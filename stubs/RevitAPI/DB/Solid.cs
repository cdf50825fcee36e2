// Stand-in for Autodesk.Revit.DB.Solid (Revit API): a closed body of planar faces; the stand-in
// builds boxes.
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
