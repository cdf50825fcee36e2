namespace ZenveFen.Repository.Repositories.Implementations
{
    public class GenericRepository<T>
    {
    }
}
