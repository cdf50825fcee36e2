using ZenveFen.CollectionExtensions;

namespace ZenveFen.Repository.Repositories.Interfaces
{
    /// <summary>
    /// Keeps a single item: gives it back, or none, and saves it.
    /// </summary>
    public interface ISingularRepositoryWithMaybe<T>
    {
        Maybe<T> Get();

        void Save(T item);
    }
}
