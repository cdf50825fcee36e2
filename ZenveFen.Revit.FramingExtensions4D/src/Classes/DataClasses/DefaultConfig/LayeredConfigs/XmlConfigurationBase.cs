using System;

namespace ZenveFen.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.LayeredConfigs
{
    /// <summary>
    /// The base of a settings set stored as an XML file: a new one gets an id of its own and no
    /// name, and counts as valid until a check of the project finds otherwise.
    /// </summary>
    public class XmlConfigurationBase : IXmlConfigurationBase
    {
        public string GUID { get; set; } = Guid.NewGuid().ToString();

        public string ConfigurationName { get; set; } = "";

        public bool IsValid { get; set; } = true;

        public bool IsPedefinedConfig { get; set; }
    }
}
