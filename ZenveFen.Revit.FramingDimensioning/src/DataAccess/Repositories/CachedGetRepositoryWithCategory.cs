/*
 * Caches a category-aware repository in two independent ways. The full item list is loaded once on
 * the first read into a dictionary keyed by id. Each category's list is fetched once per category
 * id and kept. Get(id) first searches the category lists fetched so far and only then falls back
 * to the full cache, loading it if needed. Neither cache is ever refreshed.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using ZenveFen.CollectionExtensions;
using ZenveFen.Repository.Repositories.Interfaces;

namespace ZenveFen.Revit.FramingDimensioning.DataAccess.Repositories
{
    public class CachedGetRepositoryWithCategory<T> : IGetRepositoryWithCategory<T>, IGetRepositoryWithMaybe<T>
    {
        private readonly Func<T, object> _idProvider;
        private readonly IGetRepositoryWithCategory<T> _repositoryToCache;
        private IDictionary<object, T> _cachedItems;

        /// <summary>
        /// Keyed by category id and filled only by GetForCatagory, so this stays empty until a
        /// category is requested.
        /// </summary>
        private Dictionary<int, List<T>> _cachedCategoryItems = new Dictionary<int, List<T>>();

        public CachedGetRepositoryWithCategory(IGetRepositoryWithCategory<T> repositoryToCache, Func<T, object> idProvider)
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
            foreach (var item in _cachedCategoryItems)
            {
                // The id function must return strings here, because the cast fails otherwise. The
                // first match in dictionary enumeration order wins.
                var v = item.Value.Find(x => (string)_idProvider(x) == id);
                if (v != null)
                {
                    return Maybe<T>.Some(v);
                }
            }
            var dict = GetCachedItems();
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

        public List<T> GetForCatagory(int categoryId)
        {
            if (!_cachedCategoryItems.ContainsKey(categoryId))
            {
                _cachedCategoryItems.Add(categoryId, _repositoryToCache.GetForCatagory(categoryId));
            }
            // Returns the stored list itself, so changes a caller makes to it also appear in later
            // calls for the same category.
            return _cachedCategoryItems[categoryId];
        }
    }
}
