using System.Collections.Generic;
using ZenveFen.CollectionExtensions;

namespace ZenveFen.Repository.Repositories.Interfaces
{
    /// <summary>
    /// Lists the items of a repository, or finds one by its id.
    /// </summary>
    public interface IGetRepositoryWithMaybe<T>
    {
        List<T> Get();

        Maybe<T> Get(string id);
    }
}
