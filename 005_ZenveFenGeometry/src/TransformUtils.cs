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

        /// <summary>
        /// The transform that carries the first set of axes onto the second about the origin: a
        /// point given along xFrom, yFrom, zFrom comes out at the same coordinates along xTo, yTo,
        /// zTo.
        /// </summary>
        public static Transform GetTransformToXYZPlane(XYZ xFrom, XYZ yFrom, XYZ zFrom, XYZ xTo, XYZ yTo, XYZ zTo, XYZ origin)
        {
            Transform from = Transform.Identity;
            from.Origin = origin;
            from.BasisX = xFrom.Normalize();
            from.BasisY = yFrom.Normalize();
            from.BasisZ = zFrom.Normalize();
            Transform to = Transform.Identity;
            to.Origin = origin;
            to.BasisX = xTo.Normalize();
            to.BasisY = yTo.Normalize();
            to.BasisZ = zTo.Normalize();
            return to.Multiply(from.Inverse);
        }

        /// <summary>The point turned by the angle (radians) about the axis through origin.</summary>
        public static XYZ GetPointRotated(XYZ point, XYZ origin, XYZ axis, double angle)
        {
            return Transform.CreateRotationAtPoint(axis.Normalize(), angle, origin).OfPoint(point);
        }
    }
}
