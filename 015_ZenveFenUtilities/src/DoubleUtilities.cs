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
    }
}
