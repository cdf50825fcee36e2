/*
 * Points count as equal when every coordinate matches after rounding to a set number of decimal
 * digits (4 by default); the hash is built from the same rounded values, so equal points always
 * hash alike in sets and dictionaries.
 */
using System;
using System.Collections.Generic;
using Autodesk.Revit.DB;

namespace ZenveFen.Geometry.Comparers
{
    /// <summary>
    /// Points are equal when their coordinates agree once rounded to the precision (decimal digits).
    /// </summary>
    public class PointEqualityComparer : IEqualityComparer<XYZ>
    {
        /// <summary>
        /// Decimal digits given to Math.Round: with 4, 1.23456 becomes 1.2346; a value outside 0 to
        /// 15 makes Math.Round throw.
        /// </summary>
        private readonly int _precision;

        public PointEqualityComparer()
            : this(4)
        {
        }

        public PointEqualityComparer(int precision)
        {
            _precision = precision;
        }

        public bool Equals(XYZ point1, XYZ point2)
        {
            // Also makes two nulls equal before the null check below.
            if (ReferenceEquals(point1, point2))
            {
                return true;
            }
            if (point1 == null || point2 == null)
            {
                return false;
            }
            return Round(point1.X) == Round(point2.X)
                && Round(point1.Y) == Round(point2.Y)
                && Round(point1.Z) == Round(point2.Z);
        }

        public int GetHashCode(XYZ point)
        {
            unchecked
            {
                int hash = Round(point.X).GetHashCode();
                hash = (hash * 397) ^ Round(point.Y).GetHashCode();
                return (hash * 397) ^ Round(point.Z).GetHashCode();
            }
        }

        private double Round(double value)
        {
            // Adding 0 turns a negative zero into zero, which hashes the same.
            return Math.Round(value, _precision) + 0d;
        }
    }
}
