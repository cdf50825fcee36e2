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
            Transform = transform;
        }

        public Face Face { get; private set; }

        public Transform Transform { get; private set; }

        public Element Element { get; set; }
    }
}
