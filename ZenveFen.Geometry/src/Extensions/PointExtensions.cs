using Autodesk.Revit.DB;

namespace ZenveFen.Geometry.Extensions
{
    public static class PointExtensions
    {
        private const double Tolerance = 1e-4;

        /// <summary>
        /// True when the vectors lie along one line, pointing either way; a zero vector is parallel to any.
        /// </summary>
        public static bool IsParallel(this XYZ vector1, XYZ vector2)
        {
            return vector1.IsParallel(vector2, Tolerance);
        }

        public static bool IsParallel(this XYZ vector1, XYZ vector2, double tolerance)
        {
            return vector1.Normalize().CrossProduct(vector2.Normalize()).GetLength() <= tolerance;
        }

        /// <summary>
        /// True when the points are the same within the tolerance.
        /// </summary>
        public static bool AreEqual(this XYZ point1, XYZ point2)
        {
            return point1.IsAlmostEqualTo(point2, Tolerance);
        }

        /// <summary>
        /// The unit vector from the point towards the line, perpendicular to it (the line taken as
        /// unbound); zero when the point lies on the line.
        /// </summary>
        public static XYZ DirectionToLine(this XYZ point, Line line)
        {
            return (ProjectionUtils.GetPointProjected(line, point) - point).Normalize();
        }
        /// <summary>
        /// True when the points are equal coordinate by coordinate within the tolerance.
        /// </summary>
        public static bool IsTwoPointsEqualByDoubleComparison(this XYZ point1, XYZ point2, double tolerance = Tolerance)
        {
            return System.Math.Abs(point1.X - point2.X) <= tolerance
                && System.Math.Abs(point1.Y - point2.Y) <= tolerance
                && System.Math.Abs(point1.Z - point2.Z) <= tolerance;
        }

        /// <summary>
        /// True when the points are the same within the tolerance.
        /// </summary>
        public static bool ArePointsEqual(this XYZ point1, XYZ point2, double tolerance = Tolerance)
        {
            return point1.IsAlmostEqualTo(point2, tolerance);
        }

        /// <summary>
        /// Bound, the line from the point to the other one; unbound, the line through the point
        /// along the direction given as the second argument.
        /// </summary>
        public static Curve NewLine(this XYZ point, XYZ endOrDirection, bool bound = false)
        {
            return bound ? Line.CreateBound(point, endOrDirection) : Line.CreateUnbound(point, endOrDirection);
        }

        /// <summary>
        /// How far the point lies from the plane.
        /// </summary>
        public static double DistanceTo(this XYZ point, Plane plane)
        {
            return System.Math.Abs((point - plane.Origin).DotProduct(plane.Normal));
        }

        /// <summary>
        /// True when the vector points to the left of the direction, as seen from the side that
        /// the normal points to.
        /// </summary>
        public static bool IsOnLeft(this XYZ vector, XYZ direction, XYZ normal)
        {
            return vector.DotProduct(normal.CrossProduct(direction)) > 0;
        }

        /// <summary>The same, as seen from the side that the plane faces.</summary>
        public static bool IsOnLeft(this XYZ vector, XYZ direction, Plane plane) => vector.IsOnLeft(direction, plane.Normal);

        /// <summary>
        /// How far the point lies from the plane; signed, the distance takes the sign given for the
        /// side it lies on (behindSign behind the plane, within bounding planes whose normals point
        /// out, as the EasyFrame part outlines measure from the frame's faces; inFrontSign where the
        /// normal points).
        /// </summary>
        public static double DistanceTo(this XYZ point, Plane plane, bool signed, int behindSign, int inFrontSign)
        {
            double along = (point - plane.Origin).DotProduct(plane.Normal);
            return signed ? System.Math.Abs(along) * (along >= 0 ? inFrontSign : behindSign) : System.Math.Abs(along);
        }

        /// <summary>
        /// True when the vector lies along the plane's normal, pointing either way.
        /// </summary>
        public static bool AreEqualInAnyDirection(this XYZ vector, Plane plane)
        {
            return vector.AreEqualInAnyDirection(plane.Normal);
        }

        /// <summary>
        /// The foot of the perpendicular from the point to the plane.
        /// </summary>
        public static XYZ GetOnPlane(this XYZ point, Plane plane)
        {
            return ProjectionUtils.PointProjectionOnPlane(plane, point);
        }

        /// <summary>
        /// The point moved along the direction onto the plane; the foot of the perpendicular when the
        /// direction runs parallel to the plane.
        /// </summary>
        public static XYZ GetOnPlane(this XYZ point, Plane plane, XYZ direction)
        {
            return IntersectionUtils.LinePlaneIntersection(plane, Line.CreateUnbound(point, direction)) ?? point.GetOnPlane(plane);
        }
    }
}
