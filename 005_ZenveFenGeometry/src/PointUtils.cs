using System;
using System.Collections.Generic;
using System.Linq;
using Autodesk.Revit.DB;

namespace ZenveFen.Geometry
{
    /// <summary>
    /// Comparing points.
    /// </summary>
    public static class PointUtils
    {
        private const double Tolerance = 1e-6;

        /// <summary>
        /// Returns defaultValue when either point is missing.
        /// </summary>
        public static double GetDistance(this XYZ point1, XYZ point2, double defaultValue)
        {
            if (point1 == null || point2 == null)
                return defaultValue;
            return point1.DistanceTo(point2);
        }

        public static bool IsTwoPointsEqual(this XYZ point1, XYZ point2)
        {
            return point1 != null && point2 != null && point1.IsAlmostEqualTo(point2, Tolerance);
        }

        /// <summary>
        /// True when, beside the point's own place, another of the points lies within the
        /// tolerance of it measured along the direction.
        /// </summary>
        public static bool IsInsideTolerance(XYZ point, double tolerance, XYZ direction, List<XYZ> points)
        {
            return points.Count(p => Math.Abs((p - point).DotProduct(direction)) <= tolerance) > 1;
        }

        /// <summary>
        /// How far apart the points lie measured along the direction, without sign.
        /// </summary>
        public static double GetDistance(this XYZ point1, XYZ point2, XYZ direction)
        {
            return Math.Abs((point2 - point1).DotProduct(direction.Normalize()));
        }

        /// <summary>
        /// The point halfway between the two.
        /// </summary>
        public static XYZ GetMiddlePoint(this XYZ point1, XYZ point2)
        {
            return (point1 + point2) / 2;
        }

        /// <summary>How far the second point lies from the first along the vector; negative when it lies back.</summary>
        public static double GetDistanceInVerctorWithSign(XYZ point1, XYZ point2, XYZ vector)
        {
            return (point2 - point1).DotProduct(vector.Normalize());
        }

        /// <summary>How far the second point lies from the first along the vector; negative when it lies back.</summary>
        public static double GetDistanceWithSign(this XYZ point1, XYZ point2, XYZ vector)
        {
            return GetDistanceInVerctorWithSign(point1, point2, vector);
        }
    }
}
