namespace ZenveFen.Repository.Repositories.Interfaces
{
    /// <summary>
    /// A repository whose items can also be saved and deleted.
    /// </summary>
    public interface IRepositoryWithMaybe<T> : IGetRepositoryWithMaybe<T>
    {
        void Save(T item);

        void Delete(T item);
    }
}
