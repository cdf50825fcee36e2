/*
 * Narrows a repository to the single item whose id is fixed at construction. Get() returns a list
 * of zero or one items read from the main repository for that id, and Delete forwards only a
 * matching id, while Get(string) and Save pass any id or object straight through.
 */
using ZenveFen.CollectionExtensions;
using ZenveFen.Repository.Repositories.Interfaces;
using ZenveFen.Revit.FramingDimensioning.BusinessLogic.DataRepositories;
using System;
using System.Collections.Generic;


namespace ZenveFen.Revit.FramingDimensioning.DataAccess.Repositories
{
    using ZenveFen.Revit.FramingDimensioning.BusinessLogic.DataRepositories;

    public class OneItemRepository<T> : IRepository<T>, IGetRepositoryWithMaybe<T>, ISaveRepository<T>
    {
        private IRepository<T> _mainRepository;
        private string _id;

        public OneItemRepository(IRepository<T> mainRepository, string id)
        {
            this._mainRepository = mainRepository;
            this._id = id;
        }

        public void Delete(object id)
        {
            // object.Equals compares the given id with the stored string, so only an equal string
            // is forwarded; any other value returns without effect.
            if (!object.Equals(id, this._id))
            {
                return;
            }
            this._mainRepository.Delete(id);
        }

        public List<T> Get()
        {
            var result = new List<T>();
            // The item is added only if the main repository returns one for the stored id;
            // otherwise the list stays empty.
            this._mainRepository.Get(this._id)
                .Do(item => result.Add(item));
            return result;
        }

        public Maybe<T> Get(string id)
        {
            return this._mainRepository.Get(id);
        }

        public void Save(T obj)
        {
            this._mainRepository.Save(obj);
        }
    }
}
