/*
 * Keeps the items whose provided value passes the filter: the value provider first maps each item
 * to an object, and that object is then tested.
 */
using ZenveFen.Common.Filtering.Interfaces;
using ZenveFen.Common.ValueProviders.Interfaces;
using ZenveFen.Revit.FramingDimensioning.Common.Searching.Filters;
using System.Collections.Generic;
using System.Linq;

namespace ZenveFen.Revit.FramingDimensioning.Common.Searching
{
    public class SearcherByValue<T> : ISearcher<T>
    {
        private IFilter<object> _filter;
        private IValueProvider<T, object> _valueProvider;

        public SearcherByValue(IFilter filter, IValueProvider<T, object> valueProvider)
        {
            _valueProvider = valueProvider;
            _filter = filter;
        }

        public IEnumerable<T> Search(IEnumerable<T> items)
        {
            return items.Where((item) =>
            {
                // Runs lazily per item during enumeration, so the value provider is called again
                // whenever the result is enumerated again.
                object value = _valueProvider.Provide(item);
                return _filter.Belongs(value);
            });
        }
    }
}
