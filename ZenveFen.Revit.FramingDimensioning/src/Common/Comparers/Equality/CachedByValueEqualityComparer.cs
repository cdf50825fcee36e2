/*
 * Base for comparers that compare items by a derived value, caching that value and its hash per
 * item id so each is computed at most once for the comparer's lifetime. Subclasses supply GetId
 * and GetValue. A change to an item after it is first compared is not seen by later comparisons.
 */
using System.Collections.Generic;

namespace ZenveFen.Revit.FramingDimensioning.Common.Comparers.Equality
{
    public abstract class CachedByValueEqualityComparer<T, TValue> : IEqualityComparer<T>
    {
        private readonly IDictionary<object, TValue> _cahcedValues;
        private readonly IDictionary<object, int> _cachedHashCodes;

        public CachedByValueEqualityComparer()
        {
            _cahcedValues = new Dictionary<object, TValue>();
            _cachedHashCodes = new Dictionary<object, int>();
        }

        public bool Equals(T x, T y)
        {
            // object.Equals treats two null values as equal and otherwise uses the value's own
            // Equals.
            return object.Equals(GetCahcedValue(x), GetCahcedValue(y));
        }

        public int GetHashCode(T obj)
        {
            return GetCachedHashCode(obj);
        }

        private TValue GetCahcedValue(T item)
        {
            object id = GetId(item);

            if (!_cahcedValues.ContainsKey(id))
            {
                _cahcedValues.Add(id, GetValue(item));
            }

            return _cahcedValues[id];
        }

        private int GetCachedHashCode(T item)
        {
            object id = GetId(item);

            if (!_cachedHashCodes.ContainsKey(id))
            {
                var val = GetCahcedValue(item);
                // A null value hashes to 0, which matches Equals treating null values as equal.
                _cachedHashCodes.Add(id, val == null ? 0 : val.GetHashCode());
            }

            return _cachedHashCodes[id];
        }

        protected abstract TValue GetValue(T item);

        protected abstract object GetId(T item);
    }
}
