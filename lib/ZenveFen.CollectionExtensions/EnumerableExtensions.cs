using System;
using System.Collections.Generic;

namespace ZenveFen.CollectionExtensions
{
    public static class EnumerableExtensions
    {
        /// <summary>
        /// The items with distinct keys, each key's first item, in the order of the source.
        /// </summary>
        public static IEnumerable<T> DistinctByExt<T, TKey>(this IEnumerable<T> source, Func<T, TKey> keySelector)
        {
            HashSet<TKey> seenKeys = new HashSet<TKey>();
            foreach (T item in source)
            {
                if (seenKeys.Add(keySelector(item)))
                {
                    yield return item;
                }
            }
        }
    }
}
