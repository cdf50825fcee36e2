/*
 * Hides items the allower rejects from both the list and the id lookup of a wrapped repository.
 */
using ZenveFen.CollectionExtensions;
using System;
using ZenveFen.Repository.Repositories.Interfaces;
using System.Collections.Generic;
using System.Linq;

namespace ZenveFen.Revit.FramingDimensioning.DataAccess.DecoratingRepositories
{
    public class FilterableRepository<T> : IGetRepositoryWithMaybe<T>
    {
        private Func<T, bool> _allower;
        private IGetRepositoryWithMaybe<T> _repository;

        public FilterableRepository(IGetRepositoryWithMaybe<T> repository, Func<T, bool> allower)
        {
            _repository = repository;
            _allower = allower;
        }

        public List<T> Get()
        {
            // Each item is tested once, and the kept items are copied into a new list.
            return _repository.Get().Where(i => _allower(i)).ToList();
        }

        public Maybe<T> Get(string id)
        {
            var item = _repository.Get(id);
            Maybe<T> result = Maybe<T>.None();
            // result stays None unless an item was found; an allowed item is returned as the
            // original Maybe, and a rejected one becomes None.
            item.Do(i => { result = _allower(i) ?  item : Maybe<T>.None(); });
            return result;

        }
    }
}
