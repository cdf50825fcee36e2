using ZenveFen.Common.ValueProviders.Interfaces;

namespace ZenveFen.Revit.FramingDimensioning.Common.Providers
{
    /// <summary>
    /// Cash the provided element.
    /// Don't use with transaction environment!
    /// Cached value isn't refreshed after undo or redo transaction!
    /// </summary>
    /// <typeparam name="T"></typeparam>
    public class CachedProvider<T> : IProvider<T> where T:class
    {
        private IProvider<T> _provider;
        private T _cachedItem;

        public CachedProvider(IProvider<T> provider)
        {
            _provider = provider;
            _cachedItem = default(T);
        }

        public T Provide()
        {
            if (_cachedItem == null)
            {
                _cachedItem = _provider.Provide();
            }
            return _cachedItem;
        }
    }
}
