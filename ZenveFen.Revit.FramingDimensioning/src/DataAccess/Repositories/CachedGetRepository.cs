/*
 * Wraps another repository and loads all of its items once, on the first read, into a dictionary
 * keyed by the supplied id function. After that, both Get overloads read only from that dictionary
 * through GetCachedItems and never call the wrapped repository again.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using ZenveFen.CollectionExtensions;
using ZenveFen.Repository.Repositories.Interfaces;

namespace ZenveFen.Revit.FramingDimensioning.DataAccess.Repositories
{
    public class CachedGetRepository<T> : IGetRepositoryWithMaybe<T>
    {
        private readonly Func<T, object> _idProvider;
        private readonly IGetRepositoryWithMaybe<T> _repositoryToCache;
        private IDictionary<object, T> _cachedItems;


        public CachedGetRepository(IGetRepositoryWithMaybe<T> repositoryToCache, Func<T, object> idProvider)
        {
            _repositoryToCache = repositoryToCache;
            _idProvider = idProvider;
        }

        public List<T> Get()
        {
            return GetCachedItems().Values.ToList();
        }

        public Maybe<T> Get(string id)
        {
            var dict = GetCachedItems();
            // Ids are compared with object equality, so a key that the id function returns as a
            // non-string value never matches the string id.
            return !dict.ContainsKey(id) ? Maybe<T>.None() : Maybe<T>.Some(dict[id]);
        }

        private IDictionary<object, T> GetCachedItems()
        {
            if (_cachedItems == null)
                CacheItems();
            return _cachedItems;
        }

        private void CacheItems()
        {
            _cachedItems = new Dictionary<object, T>();
            foreach (var item in _repositoryToCache.Get())
            {
                var id = _idProvider(item);
                // When two items share an id, the first one is kept and later ones are dropped.
                if (!_cachedItems.ContainsKey(id))
                    _cachedItems.Add(id, item);
            }
        }
    }
}
