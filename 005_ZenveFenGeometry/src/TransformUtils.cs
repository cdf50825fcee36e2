using Autodesk.Revit.DB;

namespace ZenveFen.Geometry
{
    /// <summary>
    /// Moving points between coordinate systems.
    /// </summary>
    public static class TransformUtils
    {
        /// <summary>
        /// The point in the coordinates that the transform leads into.
        /// </summary>
        public static XYZ GetBasis(XYZ point, Transform transform)
        {
            return transform.OfPoint(point);
        }
    }
}
