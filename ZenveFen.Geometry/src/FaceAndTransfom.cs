using System.Collections.Generic;
using Autodesk.Revit.DB;

namespace ZenveFen.Geometry
{
    /// <summary>
    /// A face of an element's geometry with the transform that places it in the project, and the
    /// element that it was read from.
    /// </summary>
    public class FaceAndTransfom
    {
        public FaceAndTransfom(Face face, Transform transform)
        {
            Face = face;
            T = transform;
        }

        public Face Face { get; private set; }

        /// <summary>
        /// The transform that places the face; null when the face is placed as it is.
        /// </summary>
        public Transform T { get; set; }

        public Element Element { get; set; }

        /// <summary>The edges of the face, when they have been read.</summary>
        public List<Edge> Edges { get; set; }

        /// <summary>The face's origin (of a planar face) placed in the project; null for other faces.</summary>
        public XYZ GetOrigin() => Place((Face as PlanarFace)?.Origin);

        /// <summary>The face's first in-plane direction (of a planar face) placed in the project.</summary>
        public XYZ GetXVector() => PlaceVector((Face as PlanarFace)?.XVector);

        /// <summary>The face's normal placed in the project.</summary>
        public XYZ GetNormal() => PlaceVector(Face?.GetNormal());

        /// <summary>The plane of a planar face placed in the project; null for other faces.</summary>
        public Plane GetPlane()
        {
            XYZ origin = GetOrigin();
            XYZ normal = GetNormal();
            return origin == null || normal == null ? null : Plane.CreateByNormalAndOrigin(normal, origin);
        }

        private XYZ Place(XYZ point) => point == null || T == null ? point : T.OfPoint(point);

        private XYZ PlaceVector(XYZ vector) => vector == null || T == null ? vector : T.OfVector(vector);
    }
}
