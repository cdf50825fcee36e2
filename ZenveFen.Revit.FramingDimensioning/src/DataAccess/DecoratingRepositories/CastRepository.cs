/*
 * Decorates a Maybe-returning repository so items come out converted by a caster function. The
 * list Get keeps only source items the filter accepts and casts them into a new list. The id
 * lookup casts the found item without passing it through the filter.
 */
using ZenveFen.CollectionExtensions;
using ZenveFen.Repository.Repositories.Interfaces;
using System;
using System.Collections.Generic;
using System.Linq;

namespace ZenveFen.Revit.FramingDimensioning.DataAccess.DecoratingRepositories
{
    public class CastRepository<T, TCast> : IGetRepositoryWithMaybe<TCast> 
                                            where TCast : class
    {
        private IGetRepositoryWithMaybe<T> _repository;
        private Func<T, TCast> _caster;
        private Func<T, bool> _filter;

        /// <summary>
        /// The default filter accepts every item.
        /// </summary>
        public CastRepository(IGetRepositoryWithMaybe<T> repository, Func<T, TCast> caster)
            : this(repository, caster, (t) => true)
        {

        }


        public CastRepository(IGetRepositoryWithMaybe<T> repository, Func<T, TCast> caster, Func<T, bool> filter )
        { 
            _repository = repository;
            _caster = caster;
            _filter = filter;
        }

        public List<TCast> Get()
        {
            // The filter sees the uncast source item, and the list is built at once rather than
            // lazily.
            return _repository.Get().Where(_filter).Select(i => _caster(i)).ToList();
        }

        public Maybe<TCast> Get(string id)
        {
            var item = _repository.Get(id);
            // Returns None when the item is missing, otherwise wraps the cast result as Some.
            if (!item.HasValue)
            {
                return Maybe<TCast>.None();
            }
            return Maybe<TCast>.Some(_caster(item.Value));
        }
    }
}
