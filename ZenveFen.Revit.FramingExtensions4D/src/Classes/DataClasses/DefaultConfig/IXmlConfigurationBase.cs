using ZenveFen.Repository.Configuration.Interfaces;

namespace ZenveFen.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig
{
    /// <summary>
    /// A settings set stored as an XML file: its id, its name, whether the project has all
    /// that it names, and whether it is one of the sets the tool ships (which can't be deleted).
    /// </summary>
    public interface IXmlConfigurationBase : IConfiguration, IXmlConfigurationValid
    {
    }
}
