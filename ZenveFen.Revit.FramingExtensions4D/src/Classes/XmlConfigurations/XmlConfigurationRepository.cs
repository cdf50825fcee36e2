/*
 * Declares a repository for IXmlConfiguration files, holding a folder path, a
 * default-configuration name provider and the deserialized configurations. The parameterless
 * constructor loads nothing, so Configurations stays null, and only DefaultConfigInfo can be
 * assigned from outside.
 */
using System.Collections.Generic;
using ZenveFen.Repository.Common;
using ZenveFen.Repository.Configuration;

namespace ZenveFen.Revit.FramingExtensions4D.Classes.XmlConfigurations
{
    public class XmlConfigurationRepository
    {
        private string _path;

        private DefaultConfigurationNameProvider _defaultConfigInfo;

        public DefaultConfigurationNameProvider DefaultConfigInfo
        {
            get => _defaultConfigInfo;
            set => _defaultConfigInfo = value;
        }

        private IEnumerable<DeserializedObjectFromFile<IXmlConfiguration>> _configurations;
        /// <summary>
        /// Gets the existing configurations
        /// </summary>
        public IEnumerable<DeserializedObjectFromFile<IXmlConfiguration>> Configurations => _configurations;

        public XmlConfigurationRepository()
        {
            
        }
    }
}
