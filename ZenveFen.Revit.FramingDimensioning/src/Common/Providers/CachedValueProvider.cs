/*
 * Memoizes another value provider per key. The id function maps each input to a key, and the first
 * result for that key is stored and returned for every later input with an equal key.
 */
using ZenveFen.Common.ValueProviders.Interfaces;
using System;
using System.Collections.Generic;

namespace ZenveFen.Revit.FramingDimensioning.Common.Providers
{
    public class CachedValueProvider<THelper, T> : IValueProvider<THelper, T>
    {
        private readonly IValueProvider<THelper, T> _mainValueProvider;
        private readonly Func<THelper, Object> _idProvider;
        private readonly Dictionary<Object, T> _cahcedItems;

        public CachedValueProvider(IValueProvider<THelper, T> mainValueProvider, Func<THelper, Object> idProvider)
        {
            _idProvider = idProvider;
            _mainValueProvider = mainValueProvider;
            _cahcedItems =  new Dictionary<object, T>();
        }

        public T Provide(THelper item)
        {
            var resulit = default(T);

            var id = _idProvider.Invoke(item);

            // A stored null or default value still counts as a hit, so the inner provider is asked
            // at most once per key; keys must not be null.
            if (_cahcedItems.TryGetValue(id, out resulit))
            {
                return resulit;
            }
            else
            {
                resulit = _mainValueProvider.Provide(item);
                _cahcedItems[id] = resulit;
                return resulit;
            }
        }
    }
}
