using System;
using Autodesk.Revit.DB;

namespace ZenveFen.Geometry
{
    /// <summary>
    /// Moving points between coordinate systems.
    /// </summary>
    public static class TransformUtils
    {
        /// <summary>
        /// True when both transforms are given and have the same origin and the same three basis
        /// vectors, each compared within the point tolerance.
        /// </summary>
        public static bool IsTwoTransformsEqual(Transform transform1, Transform transform2)
        {
            if (transform1 == null || transform2 == null)
            {
                return false;
            }
            return PointUtils.IsTwoPointsEqual(transform1.Origin, transform2.Origin)
                && PointUtils.IsTwoPointsEqual(transform1.BasisX, transform2.BasisX)
                && PointUtils.IsTwoPointsEqual(transform1.BasisY, transform2.BasisY)
                && PointUtils.IsTwoPointsEqual(transform1.BasisZ, transform2.BasisZ);
        }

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
        /// The rotation (about the origin) that turns the direction onto the X axis by the shortest
        /// way; identity when it already points along X.
        /// </summary>
        public static Transform GetTransformToXPlane(XYZ xDirection)
        {
            XYZ x = xDirection.Normalize();
            XYZ axis = x.CrossProduct(XYZ.BasisX);
            if (axis.IsZeroLength())
            {
                return x.DotProduct(XYZ.BasisX) > 0 ? Transform.Identity : Transform.CreateRotation(XYZ.BasisZ, Math.PI);
            }
            return Transform.CreateRotation(axis.Normalize(), x.AngleTo(XYZ.BasisX));
        }

        /// <summary>
        /// The transform that gives a point's coordinates with the first direction along X and the
        /// second along Z: the plane of the two comes out as the XZ plane.
        /// </summary>
        public static Transform GetTransformToXZPlane(XYZ xAxis, XYZ zAxis)
        {
            return GetTransformToXYZPlane(xAxis, zAxis.CrossProduct(xAxis), zAxis);
        }

        /// <summary>
        /// The transform that gives a point's coordinates along the plane's two directions (and the
        /// normal that they make): a point of the plane comes out on the XY plane.
        /// </summary>
        public static Transform GetTransformToXYPlane(this XYZ xAxis, XYZ yAxis)
        {
            return GetTransformToXYZPlane(xAxis, yAxis, xAxis.CrossProduct(yAxis));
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

        /// <summary>
        /// Turns the element about the point so that its axes xFrom, yFrom, zFrom come onto xTo, yTo,
        /// zTo (both sets right-handed): first zFrom onto zTo, then about zTo xFrom onto xTo.
        /// </summary>
        public static void RotateToXYZPlane(Element element, XYZ xFrom, XYZ yFrom, XYZ zFrom, XYZ xTo, XYZ yTo, XYZ zTo, XYZ point)
        {
            XYZ x = xFrom.Normalize();
            XYZ z = zFrom.Normalize();
            double angle = z.AngleTo(zTo.Normalize());
            if (angle > 1e-9)
            {
                XYZ axis = z.CrossProduct(zTo).IsZeroLength() ? x : z.CrossProduct(zTo).Normalize();
                ElementTransformUtils.RotateElement(element.Document, element.Id, Line.CreateUnbound(point, axis), angle);
                x = Transform.CreateRotation(axis, angle).OfVector(x);
            }
            angle = x.AngleOnPlaneTo(xTo, zTo);
            if (angle > 1e-9 && angle < 2 * System.Math.PI - 1e-9)
            {
                ElementTransformUtils.RotateElement(element.Document, element.Id, Line.CreateUnbound(point, zTo), angle);
            }
        }

        /// <summary>The point turned by the angle (radians) about the axis through origin.</summary>
        public static XYZ GetPointRotated(XYZ point, XYZ origin, XYZ axis, double angle)
        {
            return Transform.CreateRotationAtPoint(axis.Normalize(), angle, origin).OfPoint(point);
        }

        /// <summary>The view of the top of the assembly whose axes the transform holds: right X, up Y, towards the viewer Z.</summary>
        public static Transform FromGizmoToTopView(this Transform gizmo) => ViewOf(gizmo, gizmo.BasisX, gizmo.BasisY, gizmo.BasisZ);

        /// <summary>The view from below: right X, up -Y, towards the viewer -Z.</summary>
        public static Transform FromGizmoToBottomView(this Transform gizmo) => ViewOf(gizmo, gizmo.BasisX, gizmo.BasisY.Negate(), gizmo.BasisZ.Negate());

        /// <summary>The view from the left: right -Y, up Z, towards the viewer -X.</summary>
        public static Transform FromGizmoToLeftView(this Transform gizmo) => ViewOf(gizmo, gizmo.BasisY.Negate(), gizmo.BasisZ, gizmo.BasisX.Negate());

        /// <summary>The view from the right: right Y, up Z, towards the viewer X.</summary>
        public static Transform FromGizmoToRightView(this Transform gizmo) => ViewOf(gizmo, gizmo.BasisY, gizmo.BasisZ, gizmo.BasisX);

        /// <summary>The view from the right turned over (a half turn about the view direction): right -Y, up -Z, towards the viewer X.</summary>
        public static Transform FromGizmoToRightFlippedView(this Transform gizmo) => ViewOf(gizmo, gizmo.BasisY.Negate(), gizmo.BasisZ.Negate(), gizmo.BasisX);

        /// <summary>The view from the front: right X, up Z, towards the viewer -Y.</summary>
        public static Transform FromGizmoToFrontView(this Transform gizmo) => ViewOf(gizmo, gizmo.BasisX, gizmo.BasisZ, gizmo.BasisY.Negate());

        /// <summary>The view from the back: right -X, up Z, towards the viewer Y.</summary>
        public static Transform FromGizmoToBackView(this Transform gizmo) => ViewOf(gizmo, gizmo.BasisX.Negate(), gizmo.BasisZ, gizmo.BasisY);

        private static Transform ViewOf(Transform gizmo, XYZ right, XYZ up, XYZ towardsViewer)
        {
            Transform view = Transform.Identity;
            view.Origin = gizmo.Origin;
            view.BasisX = right;
            view.BasisY = up;
            view.BasisZ = towardsViewer;
            return view;
        }
    }
}
