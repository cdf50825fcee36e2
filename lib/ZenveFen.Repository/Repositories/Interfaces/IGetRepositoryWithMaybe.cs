using System.Collections.Generic;
using ZenveFen.CollectionExtensions;

namespace ZenveFen.Repository.Repositories.Interfaces
{
    /// <summary>
    /// Lists all items, and finds one by its id, or none.
    /// </summary>
    public interface IGetRepositoryWithMaybe<T>
    {
        List<T> Get();

        Maybe<T> Get(string id);
    }
}
