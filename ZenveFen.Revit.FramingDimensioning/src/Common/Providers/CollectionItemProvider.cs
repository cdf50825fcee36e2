/*
 * Finds the first item whose provided value equals the comparison object given at construction.
 */
using ZenveFen.Common.ValueProviders.Interfaces;
using System.Collections.Generic;
using System.Linq;

namespace ZenveFen.Revit.FramingDimensioning.Common.Providers
{
    public class CollectionItemProvider<T> : ICollectionItemProvider<T>
    {
        private IValueProvider<T, object> _valueProvider;
        private object _comparerTo;

        public CollectionItemProvider(IValueProvider<T, object> valueProvider, object comparerTo)
        {
            _valueProvider = valueProvider;
            _comparerTo = comparerTo;
        }

        public T Provide(IEnumerable<T> items)
        {
            // Items are checked in order until one matches; with no match or an empty sequence the
            // result is default(T).
            return items.FirstOrDefault(i => _valueProvider.Provide(i).Equals(_comparerTo));
        }
    }
}
