using System;

namespace ZenveFen.Utilities
{
    public static class DoubleUtilities
    {
        private const double Tolerance = 1e-9;

        public static bool IsZero(this double value)
        {
            return Math.Abs(value) < Tolerance;
        }

        private const double EqualityTolerance = 1e-6;

        /// <summary>
        /// True when the numbers differ by no more than the tolerance.
        /// </summary>
        public static bool IsDoublesEqual(this double value1, double value2)
        {
            return Math.Abs(value1 - value2) <= EqualityTolerance;
        }

        /// <summary>
        /// True when the first number is greater than the second or equal to it within the tolerance.
        /// </summary>
        public static bool IsMoreOrEqual(this double value1, double value2)
        {
            return value1 > value2 || IsDoublesEqual(value1, value2);
        }

        /// <summary>
        /// True when the first number is less than the second or equal to it within the tolerance.
        /// </summary>
        public static bool IsLessOrEqual(this double value1, double value2)
        {
            return value1 < value2 || IsDoublesEqual(value1, value2);
        }

        /// <summary>
        /// True when the number is above zero by more than the tolerance.
        /// </summary>
        public static bool IsMoreThenZero(this double value)
        {
            return value > EqualityTolerance;
        }

        /// <summary>True when the value lies between the two bounds (either order), the bounds included.</summary>
        public static bool IsBetween(this double value, double bound1, double bound2)
        {
            double min = System.Math.Min(bound1, bound2), max = System.Math.Max(bound1, bound2);
            return value.IsMoreOrEqual(min) && value.IsLessOrEqual(max);
        }
    }
}
