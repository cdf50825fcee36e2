using System.Collections.Generic;
using ZenveFen.Common.Filtering.Interfaces;

namespace ZenveFen.Common.Filtering.Implementations.Filters.ElementFilters
{
    /// <summary>
    /// A filter made of composite filters: an item belongs when any of them lets it through.
    /// </summary>
    public interface IMultiCompositionFilter<T> : IFilter<T>
    {
        List<ICompositionFilter<T>> Filters { get; }
    }
}
