/*
 * Treats two items as equal only when every wrapped comparer says so. The wrapped hash codes are
 * combined with XOR, so items that are equal under all comparers still get equal hashes.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace ZenveFen.Revit.FramingDimensioning.Common.Comparers.Equality
{
    public class AndCompositeEqualityComparer<T> : IEqualityComparer<T>
    {
        private List<IEqualityComparer<T>> _equalityComparers;

        public AndCompositeEqualityComparer(IEnumerable<IEqualityComparer<T>> equalityComparers)
        {
            // Only the first element is checked, so this throws for an empty collection or a null
            // first comparer.
            if (equalityComparers.FirstOrDefault() == null)
            {
                throw new ArgumentNullException("Collection of comparers cannot have null values and must have at least one comparer in the collection.");
            }

            _equalityComparers = equalityComparers.ToList();
        }

        public bool Equals(T x, T y)
        {
            bool result = true;
            foreach (var equalityComparer in _equalityComparers)
            {
                // Stops at the first comparer that reports inequality, so later comparers are not
                // called.
                if (!result)
                {
                    break;
                }

                result = result && equalityComparer.Equals(x, y);
            }

            return result;
        }

        public int GetHashCode(T obj)
        {
            // The first comparer seeds the hash, which relies on the constructor's check that at
            // least one comparer exists.
            int hashcode = _equalityComparers[0].GetHashCode(obj);
            foreach (var equalityComparer in _equalityComparers.Skip(1))
            {
                hashcode = hashcode ^ equalityComparer.GetHashCode(obj);
            }

            return hashcode;
        }
    }
}
