using System.Data.SqlClient;

namespace ZenveFen.Common.Grouping
{
    /// <summary>
    /// Gives no key, so that all items stay in one group in their own order.
    /// </summary>
    public class EmptyGenericSortingKeyProvider<T> : ISortingKeyProvider<T>
    {
        public SortOrder Order => SortOrder.Unspecified;

        public object Provide(T item)
        {
            return null;
        }
    }
}
