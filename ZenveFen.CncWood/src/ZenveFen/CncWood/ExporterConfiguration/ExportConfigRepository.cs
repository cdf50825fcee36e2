/*
 * Reads ExportConfiguration XML files from the configurations folder into a list of deserialized
 * entries and holds the provider of the stored default configuration name. Lookups match entries
 * against that default name, and each one falls back differently when none matches. Each static
 * helper builds a new repository from GetPath, so it reads the disk again every time it is called.
 */
using ZenveFen.Repository.Common;
using ZenveFen.Repository.Configuration;
using ZenveFen.Repository.Repositories.Interfaces;
using ZenveFen.Utilities;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace ZenveFen.CncWood.ExporterConfiguration
{
    public class ExportConfigRepository : IConfigurationFilesRepositorySimple<ExportConfiguration>
    {
        private string _path;

        private IEnumerable<DeserializedObjectFromFile<ExportConfiguration>> _configurations;
        private DefaultConfigurationNameProvider _defaultConfigInfo;
        /// <summary>
        /// Passed as an excluded name to the loader, so this file is never read as a configuration.
        /// </summary>
        private string _excludeFile = "_Default_Configuration.xml";

        public DefaultConfigurationNameProvider DefaultConfigInfo
        {
            get { return _defaultConfigInfo; }
            set { _defaultConfigInfo = value; }
        }

        public IEnumerable<DeserializedObjectFromFile<ExportConfiguration>> Configurations
        {
            get { return _configurations; }
        }

        /// <summary>
        /// Creates the folder, reads the default name and loads the files. Any failure is
        /// swallowed, leaving the fields set before the failure.
        /// </summary>
        public ExportConfigRepository(string path)
        {
            try
            {
                _path = path;
                Directory.CreateDirectory(_path);
                _defaultConfigInfo = DefaultConfigurationNameProvider.GetDefaultConfigInfo(_path);

                ReLoad();
            }
            catch { }
        }

        public static ExportConfiguration GetDefaultConfigStatic()
        {
            var repo = new ExportConfigRepository(ExportConfigRepository.GetPath());
            return repo.GetDefaultConfigItem();
        }

        public ExportConfiguration GetDefaultConfigItem()
        {
            try
            {
                // An empty snapshot is reloaded once before lookup.
                if (_configurations.Count() == 0)
                {
                    ReLoad();
                }

                var configs = GetConfigBaseInfo();
                if (CollectionUtils.IsNullOrEmptyIList(configs) == false)
                {
                    var retVal = configs.FirstOrDefault(x => x.ConfigurationName == _defaultConfigInfo.ConfigurationName);
                    if (retVal != null)
                    {
                        return retVal;
                    }
                    // No entry has the default name, so the first loaded configuration is used. An
                    // empty or failed load returns a new ExportConfiguration instead.
                    retVal = GetConfigBaseInfo().First();
                    if (retVal != null)
                    {
                        return retVal;
                    }
                }
            }
            catch { }
            return new ExportConfiguration();
        }

        /// <summary>
        /// Replaces the whole snapshot from disk, so earlier changes made to loaded items are
        /// dropped.
        /// </summary>
        public void ReLoad()
        {
            var s = new SerializedTypeProvider(_path);
            s.ExcludeNames = new List<string>() { _excludeFile };
            _configurations = s.GetObjectsAndFileInfoFromPath<ExportConfiguration>(false);
        }

        public DeserializedObjectFromFile<ExportConfiguration> GetDefaultConfig()
        {
            try
            {
                var r = Configurations.FirstOrDefault(x => x.Item.ConfigurationName == _defaultConfigInfo.ConfigurationName);
                if (r != null && r.Item != null)
                {
                    return r;
                }
            }
            catch
            {
            }

            // Falls back to the first entry that has an item whose name is not "-1". Returns null
            // when nothing qualifies or the list was never loaded.
            return Configurations?.FirstOrDefault(x => x != null && x.Item != null && x.Item.ConfigurationName != "-1");
        }

        /// <summary>
        /// Entries that are null or have a null Item are skipped. An error while enumerating
        /// returns the items gathered so far.
        /// </summary>
        public List<ExportConfiguration> GetConfigBaseInfo(bool addToCount = false)
        {
            var items = new List<ExportConfiguration>();
            try
            {
                foreach (var c in Configurations)
                {
                    if (c != null)
                    {
                        if (c.Item != null)
                        {
                            items.Add(c.Item);
                        }
                    }
                }
            }
            catch
            {
            }
            return items;
        }

        public ExportConfiguration GetConfiguration(string name)
        {
            ExportConfiguration configuration = null;
            try
            {
                // Returns null when no entry has the name, or when an entry with a null Item is
                // reached, because the exception is caught.
                configuration = Configurations.FirstOrDefault(x => x.Item.ConfigurationName == name).Item;
            }
            catch
            {
            }
            return configuration;
        }

        public static ExportConfiguration GetConfigByName(string configurationName)
        {
            var repo = new ExportConfigRepository(ExportConfigRepository.GetPath());
            return repo.GetConfiguration(configurationName);
        }

        /// <summary>
        /// Returns null when the path is blank, missing or loading fails; currentConfig is left
        /// untouched in those cases. Otherwise currentConfig receives the default-name match or
        /// null.
        /// </summary>
        public static List<DeserializedObjectFromFile<ExportConfiguration>> GetSavedConfigs(ref ExportConfiguration currentConfig)
        {
            try
            {
                var path = ExportConfigRepository.GetPath();
                if (!string.IsNullOrWhiteSpace(path) && Directory.Exists(path))
                {
                    var repo = new ExportConfigRepository(path);
                    currentConfig = repo.GetCurrentConfig();
                    return repo.Configurations.ToList();
                }
            }
            catch
            {
            }

            return null;
        }

        public static ExportConfiguration GetSavedConfigCurrent()
        {
            var repo = new ExportConfigRepository(ExportConfigRepository.GetPath());
            return repo.GetCurrentConfig();
        }

        /// <summary>
        /// Unlike GetDefaultConfigItem, returns null rather than falling back when no default name
        /// matches.
        /// </summary>
        public ExportConfiguration GetCurrentConfig()
        {
            ExportConfiguration result = null;
            try
            {
                if (_configurations.Count() > 0)
                {
                    result = GetConfigBaseInfo().FirstOrDefault(x => x.ConfigurationName == _defaultConfigInfo.ConfigurationName);
                }
            }
            catch
            {
            }
            return result;
        }

        /// <summary>
        /// Reads name plus ".xml" straight from the folder, bypassing any loaded snapshot. Any
        /// failure returns null.
        /// </summary>
        internal static ExportConfiguration Get(string name)
        {
            try
            {
                return AppDomainUtils.ApplicationData.DeserializeXmlFromPath(typeof(ExportConfiguration),
                     Path.Combine(ExportConfigRepository.GetPath(), name + ".xml"), false) as ExportConfiguration;
            }
            catch { }
            return null;
        }

        /// <summary>
        /// Every call deletes three named folders under the tool's application data folder. It then
        /// returns the active configurations location, creating it if needed. A failure to create
        /// the folder is ignored and the path is still returned.
        /// </summary>
        public static string GetPath()
        {
            var pathAll = new List<string>()
            {
                Path.Combine(AppDomainUtils.ApplicationData.GetApplicationDataAndToolFolder(), "CNC Marking Configurations"),
                Path.Combine(AppDomainUtils.ApplicationData.GetApplicationDataAndToolFolder(), "CNC Marking Configurations V2"),
                Path.Combine(AppDomainUtils.ApplicationData.GetApplicationDataAndToolFolder(), "CNC Configurations")
            };

            pathAll.ForEach(x => InputOutputUtilities.DeleteDirectory(x));
            var path = ZenveFen.CncWood.Core.GetActiveConfigurationsLocation();
            try
            {
                if (Directory.Exists(path) == false)
                {
                    Directory.CreateDirectory(path);
                }
            }
            catch { }
            return path;
        }
    }
}
