namespace ZenveFen.Repository.Configuration
{
    /// <summary>
    /// Manages the configurations that a configuration window shows.
    /// </summary>
    public interface IConfigManagerVM<T>
    {
    }
}
