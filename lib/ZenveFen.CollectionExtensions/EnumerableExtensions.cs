using System;
using System.Collections.Generic;

namespace ZenveFen.CollectionExtensions
{
    public static class EnumerableExtensions
    {
        /// <summary>
        /// Keeps the first item of each key, in the original order.
        /// </summary>
        public static IEnumerable<T> DistinctByExt<T, TKey>(this IEnumerable<T> source, Func<T, TKey> keySelector)
        {
            var seenKeys = new HashSet<TKey>();
            foreach (var item in source)
            {
                if (seenKeys.Add(keySelector(item)))
                    yield return item;
            }
        }
    }
}
