using System.Collections.Generic;

namespace ZenveFen.Repository.Repositories.Interfaces
{
    /// <summary>
    /// A repository that also lists the items that apply to a category.
    /// </summary>
    public interface IGetRepositoryWithCategory<T> : IGetRepositoryWithMaybe<T>
    {
        List<T> GetForCatagory(int categoryId);
    }
}
