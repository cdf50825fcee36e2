using System;

namespace ZenveFen.Utilities
{
    public static class DoubleUtilities
    {
        private const double Tolerance = 1e-6;

        /// <summary>
        /// True when the numbers differ by no more than the tolerance.
        /// </summary>
        public static bool IsDoublesEqual(double value1, double value2)
        {
            return Math.Abs(value1 - value2) <= Tolerance;
        }
    }
}
