/*
 * Adds casting and filtering on top of a repository that can also list items by category. Both
 * list methods filter the source items and then cast them into a new list. The single-id lookup
 * only casts and does not apply the filter.
 */
using ZenveFen.CollectionExtensions;
using ZenveFen.Repository.Repositories.Interfaces;
using System;
using System.Collections.Generic;
using System.Linq;

namespace ZenveFen.Revit.FramingDimensioning.DataAccess.DecoratingRepositories
{
    public class CastRepositoryWithCategory<T, TCast> : IGetRepositoryWithCategory<TCast> 
                                            where TCast : class
    {
        private IGetRepositoryWithCategory<T> _repository;
        private Func<T, TCast> _caster;
        private Func<T, bool> _filter;

        /// <summary>
        /// With no filter given, every item is kept.
        /// </summary>
        public CastRepositoryWithCategory(IGetRepositoryWithCategory<T> repository, Func<T, TCast> caster)
            : this(repository, caster, (t) => true)
        {

        }


        public CastRepositoryWithCategory(IGetRepositoryWithCategory<T> repository, Func<T, TCast> caster, Func<T, bool> filter )
        { 
            _repository = repository;
            _caster = caster;
            _filter = filter;
        }

        public List<TCast> Get()
        {
            // Filtering happens before casting, so the filter works on T and never on TCast.
            return _repository.Get().Where(_filter).Select(i => _caster(i)).ToList();
        }

        public Maybe<TCast> Get(string id)
        {
            var item = _repository.Get(id);
            // A missing id yields an empty result; Value is only read when HasValue is set.
            if (!item.HasValue)
                return Maybe<TCast>.None();
            // The caster runs only for a found item; the filter is not consulted here.
            return Maybe<TCast>.Some(_caster(item.Value));
        }

        public List<TCast> GetForCatagory(int categoryId)
        {
            // The category id is passed straight to the wrapped repository; its results get the
            // same filter and cast as Get.
            return _repository.GetForCatagory(categoryId).Where(_filter).Select(i => _caster(i)).ToList();
        }
    }
}
