/*
 * Wraps another IFactory so that each distinct id, computed from the helper by the id function, is
 * built once and then reused.
 */
using System;
using System.Collections.Generic;

namespace ZenveFen.Revit.FramingDimensioning.Common.Factories
{
    public class CachedFactory<T, THelper> : IFactory<T, THelper>
    {
        private Dictionary<object, T> _cachedItems;
        private Func<THelper, object> _idProvider;
        private IFactory<T, THelper> _factory;

        public CachedFactory(IFactory<T, THelper> factory, Func<THelper, object> idProvider)
        {
            _factory = factory;
            _idProvider = idProvider;
            _cachedItems = new Dictionary<object, T>();
        }

        public T Create(THelper helper)
        {
            var id = _idProvider(helper);
            var cachedResult = default(T);
            // On a miss the inner factory runs and its result is stored, even when it is null or
            // default, so the same id never reaches the inner factory twice; ids must not be null,
            // as with any Dictionary key.
            if (!_cachedItems.TryGetValue(id, out cachedResult))
            {
                cachedResult = _factory.Create(helper);
                _cachedItems.Add(id, cachedResult);
            }
            return cachedResult;
        }
    }
}
