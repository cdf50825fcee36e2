/*
 * Compares Tuple<T1, T2> pairs item by item, using two comparers given at construction, so each
 * item can be matched by its own rule. For example, a case-insensitive string comparer can be used
 * for Item1 and the default comparer for Item2.
 */
using System;
using System.Collections.Generic;

namespace ZenveFen.Revit.InsertExtensions.Common.EqualityComparers
{
    /// <summary>
    /// Pairs are equal when both items are, each by its own comparer.
    /// </summary>
    public class TupleEqualityComparer<T1, T2> : IEqualityComparer<Tuple<T1, T2>>
    {
        private readonly IEqualityComparer<T1> _item1Comparer;
        private readonly IEqualityComparer<T2> _item2Comparer;

        public TupleEqualityComparer(IEqualityComparer<T1> item1Comparer, IEqualityComparer<T2> item2Comparer)
        {
            _item1Comparer = item1Comparer;
            _item2Comparer = item2Comparer;
        }

        public bool Equals(Tuple<T1, T2> x, Tuple<T1, T2> y)
        {
            // The same reference, including two nulls, counts as equal without asking the item
            // comparers.
            if (ReferenceEquals(x, y))
            {
                return true;
            }

            if (x == null || y == null)
            {
                return false;
            }

            return _item1Comparer.Equals(x.Item1, y.Item1) && _item2Comparer.Equals(x.Item2, y.Item2);
        }

        /// <summary>
        /// obj must not be null here, since its items are read directly.
        /// </summary>
        public int GetHashCode(Tuple<T1, T2> obj)
        {
            unchecked
            {
                // Item1's hash is multiplied by 397 before the XOR, so (a, b) and (b, a) usually
                // hash differently. unchecked lets the product wrap instead of throwing.
                return (_item1Comparer.GetHashCode(obj.Item1) * 397) ^ _item2Comparer.GetHashCode(obj.Item2);
            }
        }
    }
}
