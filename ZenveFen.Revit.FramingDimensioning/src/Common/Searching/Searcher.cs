/*
 * Keeps the items the filter accepts. Where is lazy, so the filter runs only during enumeration
 * and runs again on each new enumeration.
 */
using ZenveFen.Common.Filtering.Interfaces;
using System.Collections.Generic;
using System.Linq;

namespace ZenveFen.Revit.FramingDimensioning.Common.Searching
{
    public class Searcher<T> : ISearcher<T>
    {
        private IFilter<T> _filter;

        public Searcher(IFilter<T> filter)
        {
            _filter = filter;
        }

        public IEnumerable<T> Search(IEnumerable<T> items)
        {
            return items.Where(i => _filter.Belongs(i));
        }
    }
}
