using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace ZenveFen.CollectionExtensions
{
    public static class EnumerableExtensions
    {
        /// <summary>
        /// The items with distinct keys, each key's first item, in the order of the source.
        /// </summary>
        public static IEnumerable<T> DistinctByExt<T, TKey>(this IEnumerable<T> source, Func<T, TKey> keySelector)
        {
            return DistinctByExt(source, keySelector, EqualityComparer<TKey>.Default);
        }

        /// <summary>
        /// The items whose keys the comparer tells apart, each key's first item, in the order of
        /// the source.
        /// </summary>
        public static IEnumerable<T> DistinctByExt<T, TKey>(this IEnumerable<T> source, Func<T, TKey> keySelector, IEqualityComparer<TKey> comparer)
        {
            HashSet<TKey> seenKeys = new HashSet<TKey>(comparer);
            foreach (T item in source)
            {
                if (seenKeys.Add(keySelector(item)))
                {
                    yield return item;
                }
            }
        }

        /// <summary>
        /// The items that match, in order, as a list.
        /// </summary>
        public static List<T> FindAllExt<T>(this IEnumerable<T> source, Func<T, bool> match)
        {
            return source.Where(match).ToList();
        }

        /// <summary>
        /// Runs the action on each item, in order.
        /// </summary>
        public static void ForEachExt<T>(this IEnumerable<T> source, Action<T> action)
        {
            foreach (T item in source)
            {
                action(item);
            }
        }

        /// <summary>
        /// The items that are of type T, cast to it; nulls and items of other types are left out.
        /// </summary>
        public static IEnumerable<T> WhereNotNullCastExt<T>(this IEnumerable source)
        {
            foreach (object item in source)
            {
                if (item is T typed)
                {
                    yield return typed;
                }
            }
        }

        public static HashSet<T> ToHashSetExt<T>(this IEnumerable<T> source)
        {
            return new HashSet<T>(source);
        }

        public static HashSet<T> ToHashSetExt<T>(this IEnumerable<T> source, IEqualityComparer<T> comparer)
        {
            return new HashSet<T>(source, comparer);
        }

        /// <summary>
        /// The item as a sequence of one.
        /// </summary>
        public static IEnumerable<T> OfOneExt<T>(this T item)
        {
            yield return item;
        }

        public static IEnumerable<T> WhereNotNullExt<T>(this IEnumerable<T> source) where T : class
        {
            return source.Where(x => x != null);
        }

        /// <summary>
        /// The item with the greatest value, and that value; null for an empty sequence.
        /// </summary>
        public static Tuple<T, double> GetMax<T>(this IEnumerable<T> source, Func<T, double> selector)
        {
            return source.Select(x => Tuple.Create(x, selector(x))).OrderByDescending(x => x.Item2).FirstOrDefault();
        }

        /// <summary>
        /// The item with the smallest value, and that value; null for an empty sequence.
        /// </summary>
        public static Tuple<T, double> GetMin<T>(this IEnumerable<T> source, Func<T, double> selector)
        {
            return source.Select(x => Tuple.Create(x, selector(x))).OrderBy(x => x.Item2).FirstOrDefault();
        }
    }
}
