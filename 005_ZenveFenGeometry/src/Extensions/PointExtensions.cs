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
        /// The line from the point through the other one: bound between them, or unbound.
        /// </summary>
        public static Curve NewLine(this XYZ point1, XYZ point2, bool bound)
        {
            return bound ? Line.CreateBound(point1, point2) : Line.CreateUnbound(point1, point2 - point1);
        }

        /// <summary>
        /// The foot of the perpendicular from the point to the plane.
        /// </summary>
        public static XYZ GetOnPlane(this XYZ point, Plane plane)
        {
            return ProjectionUtils.PointProjectionOnPlane(plane, point);
        }

        /// <summary>
        /// The vector from the point to the other one.
        /// </summary>
        public static XYZ GetVector(this XYZ point, XYZ other)
        {
            return other - point;
        }
    }
}
