/*
 * Loads AdvancedConfigVM objects deserialized from the configuration files of one directory and
 * serves them by name, by GUID or as a default. The constructor creates the directory, reads the
 * default-name provider from it and calls ReLoad, which fills the cached sequence that every
 * lookup reads. Picking a default uses the provider's ConfigurationName with fallbacks, and most
 * lookups call AddMissingConfigItems on what they return. Exceptions are swallowed throughout, so
 * callers get null, an empty list or a new AdvancedConfigVM instead of an error.
 */
using System.Collections.Generic;
using System.Linq;
using ZenveFen.Repository.Common;
using ZenveFen.Repository.Configuration;
using ZenveFen.Repository.Repositories.Interfaces;
using ZenveFen.Utilities;

namespace ZenveFen.Revit.FramingExtensions4D.Classes.CNC.ExportConfig
{
    public class AdvancedConfigRepository : IConfigurationFilesRepositorySimple<AdvancedConfigVM>
    {
        private string _path;
        private IEnumerable<DeserializedObjectFromFile<AdvancedConfigVM>> _configurations;
        private DefaultConfigurationNameProvider _defaultConfigInfo;
        /// <summary>
        /// ReLoad leaves this file name out of the loaded set, so it never appears among
        /// Configurations.
        /// </summary>
        private readonly string _excludeFile = "_Default_Configuration.xml";
        /// <summary>
        /// Replacing this changes which name GetDefaultConfig and GetDefaultConfigItem look for.
        /// </summary>
        public DefaultConfigurationNameProvider DefaultConfigInfo { get => _defaultConfigInfo; set => _defaultConfigInfo = value; }
        public IEnumerable<DeserializedObjectFromFile<AdvancedConfigVM>> Configurations => _configurations;
        /// <summary>
        /// Any exception is swallowed, so a failure stops at the step that threw and leaves the
        /// later fields unset.
        /// </summary>
        public AdvancedConfigRepository(string path)
        {
            try
            {
                _path = path;
                System.IO.Directory.CreateDirectory(_path);
                _defaultConfigInfo = DefaultConfigurationNameProvider.GetDefaultConfigInfo(_path);
                ReLoad();
            }
            catch
            {
            }

        }
        public string GetFullPath(string fileName)
        {
            return System.IO.Path.Combine(_path, fileName);
        }

        public void ReLoad()
        {
            var configFilesRepo = new SerializedTypeProvider(_path);
            configFilesRepo.ExcludeNames = new List<string> { _excludeFile };
            _configurations = configFilesRepo.GetObjectsAndFileInfoFromPath<AdvancedConfigVM>(true);

        }
        /// <summary>
        /// Returns the entry named by the default provider, after filling its missing items. If
        /// none matches, or a null Item makes the lookup throw, it falls back to the first entry
        /// whose name is not "-1", returned without AddMissingConfigItems.
        /// </summary>
        public DeserializedObjectFromFile<AdvancedConfigVM> GetDefaultConfig()
        {
            try
            {
                var defaultConfig = Configurations.FirstOrDefault(x => x.Item.ConfigurationName == _defaultConfigInfo.ConfigurationName);
                if (defaultConfig != null && defaultConfig.Item != null)
                {
                    defaultConfig.Item.AddMissingConfigItems();
                    return defaultConfig;
                }
            }
            catch
            {
            }
            return Configurations.FirstOrDefault(x => x.Item.ConfigurationName != "-1");

        }
        /// <summary>
        /// Picks in this order: defaultConfigName when not blank, then the provider's default name,
        /// then the first loaded item. Example: with items A and B, a request for C and a provider
        /// name of B, it returns B. An empty result or any exception yields a new AdvancedConfigVM.
        /// </summary>
        public AdvancedConfigVM GetDefaultConfigItem(string defaultConfigName = null)
        {
            try
            {
                // Reloads from disk only when the cache holds no entries.
                if (_configurations.Count() == 0)
                {
                    ReLoad();
                }
                var configs = GetConfigBaseInfo();
                if (!configs.IsNullOrEmptyIList())
                {
                    AdvancedConfigVM configVM = null;
                    if (!string.IsNullOrWhiteSpace(defaultConfigName))
                    {
                        configVM = configs.Find(x => x.ConfigurationName == defaultConfigName);
                    }
                    if (configVM == null)
                    {
                        configVM = configs.Find(x => x.ConfigurationName == _defaultConfigInfo.ConfigurationName);
                    }

                    if (configVM != null)
                    {
                        configVM.AddMissingConfigItems();
                        return configVM;
                    }
                    else
                    {
                        configVM = GetConfigBaseInfo().First();
                        if (configVM != null)
                        {
                            configVM.AddMissingConfigItems();
                            return configVM;
                        }
                    }
                }
            }
            catch
            {
            }

            return new AdvancedConfigVM();
        }
        /// <summary>
        /// Collects every non-null Item and fills its missing items. An exception ends the loop and
        /// returns what was gathered so far.
        /// </summary>
        public List<AdvancedConfigVM> GetConfigBaseInfo(bool addToCount = false)
        {
            var configs = new List<AdvancedConfigVM>();
            try
            {
                foreach (var config in Configurations)
                {

                    if (config != null && config.Item != null)
                    {
                        config.Item.AddMissingConfigItems();
                        configs.Add(config.Item);
                    }
                }
            }
            catch
            {
            }
            return configs;
        }
        /// <summary>
        /// Walks the entries the same way as GetConfigBaseInfo, but without AddMissingConfigItems,
        /// and skips the "-- Select Configuration --" placeholder entry.
        /// </summary>
        public List<AdvancedConfigVM> GetConfigBaseInfoWithoutDefault(bool addToCount = false)
        {
            var configs = new List<AdvancedConfigVM>();
            try
            {
                foreach (var config in Configurations)
                {
                    if (config != null && config.Item != null && config.Item.ConfigurationName != "-- Select Configuration --")
                    {
                        configs.Add(config.Item);
                    }
                }
            }
            catch
            {
            }
            return configs;
        }

        /// <summary>
        /// Returns the first item with exactly this name, with its missing items filled. When no
        /// entry matches, reading Item of the null match throws, is caught, and null is returned.
        /// </summary>
        public AdvancedConfigVM GetConfiguration(string name)
        {
            AdvancedConfigVM configVM = null;
            try
            {
                configVM = Configurations.FirstOrDefault(x => x.Item.ConfigurationName == name).Item;
                if (configVM != null)
                {
                    configVM.AddMissingConfigItems();
                }
            }
            catch
            {
            }
            return configVM;
        }
        /// <summary>
        /// Resolves by GUID first. A non-blank ConfigurationGUID that matches a loaded item
        /// overwrites layerConfigVM.ConfigurationName, changing the caller's object. With no GUID
        /// match, First throws, the inner catch keeps the existing name, and the lookup continues
        /// by name.
        /// </summary>
        public AdvancedConfigVM GetConfiguration(FramingExtensions4D.Frame.Layers.HostObjectLayerConfigVM layerConfigVM)
        {
            AdvancedConfigVM configVM = null;
            try
            {
                try
                {
                    if (!string.IsNullOrWhiteSpace(layerConfigVM.ConfigurationGUID))
                    {
                        layerConfigVM.ConfigurationName = Configurations.First(x => x.Item.GUID == layerConfigVM.ConfigurationGUID).Item.ConfigurationName;
                    }

                }
                catch
                {
                }
                return GetConfiguration(layerConfigVM.ConfigurationName);
            }
            catch
            {
            }
            return configVM;
        }
        /// <summary>
        /// Builds a new repository, so the directory is read from disk on every call, then applies
        /// GetDefaultConfigItem's selection order.
        /// </summary>
        public static AdvancedConfigVM GetDefaultConfigStatic(string configurationsDirectory, string defaultConfigName = null)
        {
            var configPath = AdvancedConfigVM.GetPath(configurationsDirectory);
            var configRepo = new AdvancedConfigRepository(configPath);
            return configRepo.GetDefaultConfigItem(defaultConfigName);
        }

    }
}
