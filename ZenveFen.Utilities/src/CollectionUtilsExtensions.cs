using System.Collections.Generic;

namespace ZenveFen.Utilities
{
    /// <summary>
    /// CollectionUtils' checks in the extension form that most callers use (list.IsNullOrEmptyIList()).
    /// </summary>
    public static class CollectionUtilsExtensions
    {
        public static bool IsNullOrEmptyIList<T>(this IList<T> list)
        {
            return CollectionUtils.IsNullOrEmptyIList(list);
        }
    }
}
