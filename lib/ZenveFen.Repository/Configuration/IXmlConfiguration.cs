namespace ZenveFen.Repository.Configuration
{
    /// <summary>
    /// A configuration kept in an XML file of its own: its id and its name.
    /// </summary>
    public interface IXmlConfiguration
    {
        string GUID { get; set; }

        string ConfigurationName { get; set; }
    }
}
