using System.Data.SqlClient;

using ZenveFen.Common.ValueProviders.Interfaces;

namespace ZenveFen.Common.Grouping
{
    /// <summary>
    /// Gives the key that an item is grouped and sorted by, and the order of the groups.
    /// </summary>
    public interface ISortingKeyProvider<T> : IValueProvider<T, object>
    {
        SortOrder Order { get; }
    }
}
