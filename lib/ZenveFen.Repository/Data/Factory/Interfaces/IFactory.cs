namespace ZenveFen.Repository.Data.Factory.Interfaces
{
    /// <summary>
    /// Makes a new T, e.g. the default settings that a repository hands out when it has none stored.
    /// </summary>
    public interface IFactory<out T>
    {
        T Construct();
    }
}
