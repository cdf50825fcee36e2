namespace ZenveFen.Repository.Configuration
{
    /// <summary>
    /// A configuration that saves itself to its file, under the given name or else its own.
    /// </summary>
    public interface IXmlConfigurationWithPersistance<T>
    {
        void Persist(string name = "");
    }
}
