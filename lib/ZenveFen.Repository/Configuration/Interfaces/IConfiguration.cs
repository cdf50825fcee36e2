namespace ZenveFen.Repository.Configuration.Interfaces
{
    /// <summary>
    /// A named configuration with its own id; predefined ones come with the tool.
    /// </summary>
    public interface IConfiguration
    {
        string GUID { get; set; }

        string ConfigurationName { get; set; }

        bool IsPedefinedConfig { get; set; }
    }
}
