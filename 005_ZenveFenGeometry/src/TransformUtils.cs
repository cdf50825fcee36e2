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

        /// <summary>
        /// The transform that gives a point's coordinates along the three axes (each taken as a unit
        /// vector): a point on the plane of the first two comes out on the XY plane.
        /// </summary>
        public static Transform GetTransformToXYZPlane(XYZ xAxis, XYZ yAxis, XYZ zAxis)
        {
            Transform toAxes = Transform.Identity;
            toAxes.BasisX = xAxis.Normalize();
            toAxes.BasisY = yAxis.Normalize();
            toAxes.BasisZ = zAxis.Normalize();
            return toAxes.Inverse;
        }
    }
}
