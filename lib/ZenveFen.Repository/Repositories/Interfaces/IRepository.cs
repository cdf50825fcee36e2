namespace ZenveFen.Repository.Repositories.Interfaces
{
    /// <summary>
    /// Keeps one T: what was saved last, or a new one when nothing is saved.
    /// </summary>
    public interface IRepository<T>
    {
        T Load();

        void Save(T item);
    }
}
