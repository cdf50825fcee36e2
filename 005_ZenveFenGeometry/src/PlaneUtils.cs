using Autodesk.Revit.DB;

namespace ZenveFen.Geometry
{
    public static class PlaneUtils
    {
        /// <summary>
        /// The plane through the origin with the given normal.
        /// </summary>
        public static Plane NewPlane(XYZ normal, XYZ origin)
        {
            return Plane.CreateByNormalAndOrigin(normal, origin);
        }

        /// <summary>
        /// The plane through the origin spanned by the two vectors.
        /// </summary>
        public static Plane NewPlane(XYZ xVector, XYZ yVector, XYZ origin)
        {
            return Plane.CreateByOriginAndBasis(origin, xVector, yVector);
        }
    }
}
