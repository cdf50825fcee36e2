using System.Collections.Generic;
using ZenveFen.Common.Filtering.Interfaces;

namespace ZenveFen.Common.Filtering.Implementations.Filters.ElementFilters
{
    /// <summary>
    /// A filter made of other filters, combined as the implementation says (all, or any).
    /// </summary>
    public interface ICompositionFilter<T> : IFilter<T>
    {
        List<IFilter<T>> Filters { get; }
    }
}
