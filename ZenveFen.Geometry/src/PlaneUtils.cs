using System;
using Autodesk.Revit.DB;

namespace ZenveFen.Geometry
{
    public static class PlaneUtils
    {
        /// <summary>
        /// How far the second plane lies from the first, measured along the first's normal (for
        /// parallel planes, the distance between them).
        /// </summary>
        public static double GetDistanceBetweenPlanes(this Plane plane1, Plane plane2)
        {
            return System.Math.Abs((plane2.Origin - plane1.Origin).DotProduct(plane1.Normal));
        }

        /// <summary>How far from a plane a point may lie and still count as on it.</summary>
        public static double TRESHOLD = 1e-6;

        public static bool IsPointOnPlane(this XYZ point, Plane plane)
        {
            return Math.Abs(GetDistanceFromPlane(plane, point)) <= TRESHOLD;
        }

        /// <summary>True when the point lies on the plane within the tolerance.</summary>
        public static bool IsPointOnPlane(this XYZ point, Plane plane, double tolerance)
        {
            return Math.Abs(GetDistanceFromPlane(plane, point)) <= tolerance;
        }

        /// <summary>
        /// True when point lies nearer to the plane than otherPoint, whichever side each is on.
        /// </summary>
        public static bool IsPointCloserToPlaneThen(Plane plane, XYZ point, XYZ otherPoint)
        {
            return Math.Abs(GetDistanceFromPlane(plane, point)) < Math.Abs(GetDistanceFromPlane(plane, otherPoint));
        }

        private static double GetDistanceFromPlane(Plane plane, XYZ point)
        {
            return (point - plane.Origin).DotProduct(plane.Normal);
        }

        /// <summary>The plane of the given normal through the curve's start.</summary>
        public static Plane GetCurvePlane(this Curve curve, XYZ normal)
        {
            return Plane.CreateByNormalAndOrigin(normal, curve.GetEndPoint(0));
        }

        /// <summary>The vector from the plane to the other plane's origin, along the plane's normal.</summary>
        public static XYZ GetVectorBetweenPlanes(this Plane plane, Plane other)
        {
            return plane.Normal.Multiply(GetDistanceFromPlane(plane, other.Origin));
        }

        /// <summary>The plane of the view: through its origin, square to its view direction.</summary>
        public static Plane GetViewPlane(View view)
        {
            return Plane.CreateByNormalAndOrigin(view.ViewDirection, view.Origin);
        }

        /// <summary>The plane that the planar face lies in.</summary>
        public static Plane GetPlane(this PlanarFace face)
        {
            return Plane.CreateByNormalAndOrigin(face.FaceNormal, face.Origin);
        }

        /// <summary>
        /// The plane through the origin with the given normal.
        /// </summary>
        public static Plane NewPlane(this XYZ normal, XYZ origin)
        {
            return Plane.CreateByNormalAndOrigin(normal, origin);
        }

        /// <summary>
        /// The plane through the origin spanned by the two vectors.
        /// </summary>
        public static Plane NewPlane(this XYZ xVector, XYZ yVector, XYZ origin)
        {
            return Plane.CreateByOriginAndBasis(origin, xVector, yVector);
        }

        /// <summary>True when the vector lies in the plane's direction: square to its normal.</summary>
        public static bool IsVectorParallelToPlane(Plane plane, XYZ vector)
        {
            return vector != null && System.Math.Abs(vector.Normalize().DotProduct(plane.Normal)) < 1e-6;
        }
    

        /// <summary>
        /// True when the point lies on the side of the plane that its normal points to, farther off
        /// than the tolerance; with includeOnPlane, a point within the tolerance of the plane counts
        /// as in front too.
        /// </summary>
        public static bool IsPointInFrontOfPlaneByNormal(XYZ point, Plane plane, bool includeOnPlane, double tolerance)
        {
            double distance = (point - plane.Origin).DotProduct(plane.Normal.Normalize());
            return includeOnPlane ? distance > -tolerance : distance > tolerance;
        }

        /// <summary>
        /// The distance of the point from the plane, without sign.
        /// </summary>
        public static double DistanceToPlane(Plane plane, XYZ point)
        {
            return Math.Abs(PointUtils.GetDistanceToPlaneWithSign(plane, point));
        }

        public static PlaneSide PointSideOfPlane(Plane plane, XYZ point)
        {
            return (PlaneSide)plane.PointSideOfPlane(point);
        }

        /// <summary>
        /// 1 when the whole line lies on the normal's side of the plane (or touches it there), -1 when on
        /// the other side, 0 when it lies on the plane or crosses it.
        /// </summary>
        public static int LineSideOfPlane(this Plane plane, Line line)
        {
            int side0 = plane.PointSideOfPlane(line.GetEndPoint(0));
            int side1 = plane.PointSideOfPlane(line.GetEndPoint(1));
            if (side0 == side1 || side1 == 0)
            {
                return side0;
            }

            return side0 == 0 ? side1 : 0;
        }
}
}
