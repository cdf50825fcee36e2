namespace ZenveFen.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig
{
    /// <summary>
    /// A settings set stored as an XML file: its id, its name, and whether the project has all
    /// that it names.
    /// </summary>
    public interface IXmlConfigurationBase
    {
        string GUID { get; set; }

        string ConfigurationName { get; set; }

        bool IsValid { get; set; }
    }
}
