using System;

namespace ZenveFen.Repository.Configuration
{
    /// <summary>
    /// The base of a configuration kept as an XML file of its name: its name, its id, and whether it
    /// is the predefined one.
    /// </summary>
    public class XmlConfigutationSimpleBase
    {
        public string ConfigurationName { get; set; } = "";

        public string GUID { get; set; } = Guid.NewGuid().ToString();

        public bool IsPedefinedConfig { get; set; }
    }
}
