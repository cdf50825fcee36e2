using System.Collections.Generic;
using System.Linq;
using ZenveFen.Common.Filtering.Interfaces;

namespace ZenveFen.Common.Filtering.Implementations.Filters.ElementFilters
{
    /// <summary>
    /// Lets an item through when all its filters do, asked in order (an empty one lets all through).
    /// </summary>
    public class CompositeElementAndFilter<T> : ICompositionFilter<T>
    {
        public string Name { get; set; }

        public string Guid { get; set; }

        public List<IFilter<T>> Filters { get; } = new List<IFilter<T>>();

        public bool Belongs(T item)
        {
            return Filters.All(f => f.Belongs(item));
        }

        public void Reset()
        {
            Filters.ForEach(f => f.Reset());
        }
    }
}
