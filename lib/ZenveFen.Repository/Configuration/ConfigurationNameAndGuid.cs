namespace ZenveFen.Repository.Configuration
{
    /// <summary>
    /// The name and id of a configuration.
    /// </summary>
    public class ConfigurationNameAndGuid
    {
    }
}
