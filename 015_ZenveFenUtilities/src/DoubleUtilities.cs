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

        /// <summary>
        /// True when the two values differ by less than a millionth, so that an angle written to
        /// eight decimals (1.57079633) equals the one computed (Math.PI / 2).
        /// </summary>
        public static bool IsDoublesEqual(this double value1, double value2)
        {
            return Math.Abs(value1 - value2) < 1e-6;
        }
    }
}
