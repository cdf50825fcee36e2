/*
 * Null-or-empty tests for collections and lists, used as guards before indexing or looping.
 */
using System.Collections.Generic;

namespace ZenveFen.Utilities
{
    public static class CollectionUtils
    {
        public static bool IsNullOrEmpty<T>(this ICollection<T> collection)
        {
            return collection == null || collection.Count == 0;
        }

        /// <summary>
        /// This is not an extension method, so it is called through the class name.
        /// </summary>
        public static bool IsNullOrEmptyIList<T>(IList<T> list)
        {
            return list == null || list.Count == 0;
        }
    }
}
