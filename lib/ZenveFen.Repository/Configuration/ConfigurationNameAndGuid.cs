namespace ZenveFen.Repository.Configuration
{
    /// <summary>
    /// The name and id of a configuration, kept where a configuration is referred to.
    /// </summary>
    public class ConfigurationNameAndGuid
    {
        public ConfigurationNameAndGuid()
        {
        }

        public ConfigurationNameAndGuid(string configurationName, string guid)
        {
            ConfigurationName = configurationName;
            GUID = guid;
        }

        public string ConfigurationName { get; set; } = "";

        public string GUID { get; set; } = "";
    }
}
