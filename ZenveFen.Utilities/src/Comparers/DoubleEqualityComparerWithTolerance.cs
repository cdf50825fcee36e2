/*
 * Rounds to the precision before both comparing and hashing, so values that round alike compare
 * equal and share a hash; the default precision is 4 digits.
 */
using System;
using System.Collections.Generic;

namespace ZenveFen.Utilities.Comparers
{
    /// <summary>
    /// Numbers are equal when they agree once rounded to the precision (decimal digits).
    /// </summary>
    public class DoubleEqualityComparerWithTolerance : IEqualityComparer<double>
    {
        private readonly int _precision;

        public DoubleEqualityComparerWithTolerance()
            : this(4)
        {
        }

        public DoubleEqualityComparerWithTolerance(int precision)
        {
            // Math.Round accepts 0 to 15 digits, and any other precision makes every comparison
            // throw.
            _precision = precision;
        }

        public bool Equals(double x, double y)
        {
            return Round(x) == Round(y);
        }

        public int GetHashCode(double value)
        {
            return Round(value).GetHashCode();
        }

        private double Round(double value)
        {
            // Adding 0d turns -0.0 into +0.0, so a small negative that rounds to zero hashes like
            // zero.
            return Math.Round(value, _precision) + 0d;
        }
    }
}
