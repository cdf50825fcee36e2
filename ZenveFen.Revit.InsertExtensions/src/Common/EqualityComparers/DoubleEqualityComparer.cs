/*
 * Treats two doubles as equal when they round to the same value at a set number of decimals, four
 * by default, and hashes that rounded value so equal numbers share a hash.
 */
using System;
using System.Collections.Generic;

namespace ZenveFen.Revit.InsertExtensions.Common.EqualityComparers
{
    public class DoubleEqualityComparer : IEqualityComparer<double>
    {
        public DoubleEqualityComparer() : this(4) { }

        public DoubleEqualityComparer(int decimals)
        {
            Decimals = decimals;
        }

        public int Decimals { get; private set; }

        public bool Equals(double x, double y)
        {
            // At 4 decimals, 0.12344 and 0.12341 both round to 0.1234 and match, but 0.12346
            // rounds to 0.1235 and does not match 0.12344.
            return Math.Round(x, Decimals).Equals(Math.Round(y, Decimals));
        }

        public int GetHashCode(double obj)
        {
            return Math.Round(obj, Decimals).GetHashCode();
        }
    }
}
