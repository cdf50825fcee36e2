using System;

namespace ZenveFen.Revit.UnitUtilities.Utils
{
    public static class UnitUtils
    {
        private const double EqualityTolerance = 1e-6;

        /// <summary>
        /// True when the two values differ by no more than the tolerance.
        /// </summary>
        public static bool IsDoublesEqual(double value1, double value2)
        {
            return Math.Abs(value1 - value2) <= EqualityTolerance;
        }
    }
}
