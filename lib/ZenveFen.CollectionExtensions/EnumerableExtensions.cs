using System;
using System.Collections.Generic;
using System.Linq;

namespace ZenveFen.CollectionExtensions
{
    public static class EnumerableExtensions
    {
        /// <summary>
        /// Runs the action on each item, in order.
        /// </summary>
        public static void ForEachExt<T>(this IEnumerable<T> items, Action<T> action)
        {
            foreach (var item in items)
            {
                action(item);
            }
        }

        public static HashSet<T> ToHashSetExt<T>(this IEnumerable<T> items)
        {
            return new HashSet<T>(items);
        }

        /// <summary>
        /// Keeps the first item of each key, in order.
        /// </summary>
        public static IEnumerable<T> DistinctByExt<T, TKey>(this IEnumerable<T> items, Func<T, TKey> keySelector)
        {
            var seen = new HashSet<TKey>();
            return items.Where(i => seen.Add(keySelector(i)));
        }
    }
}
