namespace ZenveFen.Repository.Configuration.Interfaces
{
    /// <summary>
    /// A configuration that knows whether everything it names was found in the current project.
    /// </summary>
    public interface IXmlConfigurationValid
    {
        bool IsValid { get; set; }
    }
}
