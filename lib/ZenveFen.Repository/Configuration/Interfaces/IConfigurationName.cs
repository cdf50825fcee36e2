namespace ZenveFen.Repository.Configuration.Interfaces
{
    /// <summary>
    /// A configuration known by its name.
    /// </summary>
    public interface IConfigurationName
    {
        string ConfigurationName { get; set; }
    }
}
