/*
 * Loads and serves smart assembly settings stored as XML files in one folder. The constructor
 * creates the folder, reads the default configuration name through
 * DefaultConfigurationNameProvider and calls ReLoad. ReLoad deserializes the files into
 * Configurations and, when the folder yields none, seeds it from an example file in the component
 * library. The lookup methods read that in-memory list and fall back to the first usable entry or
 * to a new settings object rather than throwing. The static helpers build a fresh repository on
 * every call, so each of them rereads the folder.
 */
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Windows;
using Autodesk.Revit.DB;
using ZenveFen.Repository.Common;
using ZenveFen.Repository.Configuration;
using ZenveFen.Repository.Repositories.Interfaces;
using ZenveFen.Revit.FramingExtensions4D.Forms.SmartAssemblies.DimensioningConfig;
using ZenveFen.Revit.FramingExtensions4D.Frame.Layers;
using ZenveFen.Utilities.AppDomainUtils;

namespace ZenveFen.Revit.FramingExtensions4D.Classes.XmlConfigurations
{
    public class AssemblyWorkshopConfigRepository : IConfigurationFilesRepositorySimple<SmartAssembliesSettingsVM>
    {
        private readonly string _path;

        private DefaultConfigurationNameProvider _defaultConfigInfo;

        public DefaultConfigurationNameProvider DefaultConfigInfo
        {
            get => _defaultConfigInfo;
            set => _defaultConfigInfo = value;
        }

        private IEnumerable<DeserializedObjectFromFile<SmartAssembliesSettingsVM>> _configurations;
        /// <summary>
        /// Gets the existing configurations
        /// </summary>
        public IEnumerable<DeserializedObjectFromFile<SmartAssembliesSettingsVM>> Configurations => _configurations;

        public AssemblyWorkshopConfigRepository(string path)
        {
            // Any exception during setup is swallowed, so a repository object is always returned.
            // If a step fails, the fields meant to be set after that step stay null.
            try
            {
                _path = path;
                Directory.CreateDirectory(_path);
                _defaultConfigInfo = DefaultConfigurationNameProvider.GetDefaultConfigInfo(_path);
                ReLoad();
            }
            catch
            {
                // ignored
            }
        }

        public string GetFullPath(string fileName)
        {
            return Path.Combine(_path, fileName);
        }

        public void ReLoad()
        {
            var serializedTypeProvider = new SerializedTypeProvider(_path);
            _configurations = serializedTypeProvider.GetObjectsAndFileInfoFromPath<SmartAssembliesSettingsVM>(false);

            // Seeding happens only when the folder yields no configuration at all.
            if (_configurations.Count() == 0)
            {
                // look for default configurations in the component library
                var componentlibaryPathMetricString = Path.Combine(ZenveFen.Utilities.AppDomainUtils.ConfigAppDomain.GetComponentLibaryPath(), "Metric");

                var defaultSmartAssembliesConfigName = "Example ConfigurationD" + ".xml";

                var fullPath = Path.Combine(componentlibaryPathMetricString, defaultSmartAssembliesConfigName);

                var config = ApplicationData.DeserializeXml(
                    typeof(SmartAssembliesSettingsVM),
                    fullPath) as SmartAssembliesSettingsVM;

                // Nothing is seeded unless the example file deserializes to
                // SmartAssembliesSettingsVM.
                if (config != null)
                {
                    // The example is persisted with an empty name and made the default through the
                    // name provider, and then the folder is scanned again.
                    config.Persist("");

                    DefaultConfigInfo.ConfigurationName = config.ConfigurationName;
                    DefaultConfigInfo.Persist();

                    _configurations = serializedTypeProvider.GetObjectsAndFileInfoFromPath<SmartAssembliesSettingsVM>(false);
                }
            }
        }

        public DeserializedObjectFromFile <SmartAssembliesSettingsVM> GetDefaultConfig()
        {
            try
            {
                // First throws when no entry carries the default name, and the empty catch turns
                // that into the fallback below, which takes the first configuration not named
                // "-1".
                var defaultInfo = Configurations.First(x =>
                    x.Item.ConfigurationName == _defaultConfigInfo.ConfigurationName);
                if (defaultInfo != null) return defaultInfo;
            }
            catch
            {
            }

            var first = Configurations.FirstOrDefault(x =>
                x.Item.ConfigurationName != "-1");

            return first;
        }

        public SmartAssembliesSettingsVM GetDefaultConfigItem(Document doc)
        {
            try
            {
                // An empty list triggers a reload, which may seed the folder from the example
                // file.
                if (_configurations.Count() == 0)
                {
                    ReLoad();
                }

                var currentConfig = GetConfigBaseInfo().FirstOrDefault(x =>
                       x.ConfigurationName == _defaultConfigInfo.ConfigurationName);


                if (currentConfig != null)
                {
                    return currentConfig;
                }

                // First throws on an empty list, and the catch then leads to a new, empty settings
                // object, so this method never returns null.
                currentConfig = GetConfigBaseInfo().First();
                if (currentConfig != null)
                {
                    return currentConfig;
                }
            }
            catch
            {
            }

            return new SmartAssembliesSettingsVM();
        }

        public List<SmartAssembliesSettingsVM> GetConfigBaseInfo()
        {
            var configurationNameList = new List<SmartAssembliesSettingsVM>();

            try
            {
                // Null entries are skipped; if Configurations is null, the exception is swallowed
                // and an empty list is returned.
                foreach (var item in Configurations)
                {
                    if (item != null)
                    {
                        configurationNameList.Add(item.Item);
                    }
                }
            }
            catch
            {
            }

            return configurationNameList;
        }

        public SmartAssembliesSettingsVM GetConfiguration(string name)
        {
            SmartAssembliesSettingsVM config = null;

            try
            {
                // Returns null when no configuration has exactly that name, since the comparison
                // is case-sensitive.
                config = Configurations.FirstOrDefault(x => x.Item.ConfigurationName == name)
                    ?.Item;
            }
            catch
            {
            }

            return config;
        }

        public SmartAssembliesSettingsVM GetDefaultConfig(FrameLayerType frameLayerType)
        {
            return null;
        }

        public static SmartAssembliesSettingsVM GetDefaultConfig(Document doc)
        {
            AssemblyWorkshopConfigRepository repo = GetRepository();
            return repo.GetDefaultConfigItem(doc);
        }

        public static SmartAssembliesSettingsVM GetConfigByName(Document doc, string configurationName)
        {
            AssemblyWorkshopConfigRepository repo = GetRepository();
            return repo.GetConfiguration(configurationName);
        }

        public static AssemblyWorkshopConfigRepository GetRepository()
        {
            // No instance is kept, so GetDefaultConfig(Document) and GetConfigByName each
            // construct and fully reload a repository on every call.
            return new AssemblyWorkshopConfigRepository(GLOBAL_PARAMETERS.GetDimensioningConfigPath());
        }
    }
}
