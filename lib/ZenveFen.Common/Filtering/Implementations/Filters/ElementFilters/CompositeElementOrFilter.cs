using System.Collections.Generic;
using System.Linq;
using ZenveFen.Common.Filtering.Interfaces;

namespace ZenveFen.Common.Filtering.Implementations.Filters.ElementFilters
{
    /// <summary>
    /// Lets an item through when any of its filters does, asked in order.
    /// </summary>
    public class CompositeElementOrFilter<T> : ICompositionFilter<T>
    {
        public string Name { get; set; }

        public string Guid { get; set; }

        public List<IFilter<T>> Filters { get; } = new List<IFilter<T>>();

        public bool Belongs(T item)
        {
            return Filters.Any(f => f.Belongs(item));
        }

        public void Reset()
        {
            Filters.ForEach(f => f.Reset());
        }
    }
}
