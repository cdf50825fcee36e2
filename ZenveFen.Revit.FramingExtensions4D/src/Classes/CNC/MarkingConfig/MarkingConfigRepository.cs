/*
 * Loads marking configuration files from one folder into a cached set of deserialized entries and
 * answers lookups against it: the default configuration, one configuration by name, or the list of
 * all loaded view models. The constructor creates the folder, reads the default-name record and
 * calls ReLoad. Every lookup then reads that cache, so files written later appear only after
 * another ReLoad. Lookups for the default compare each ConfigurationName with the name held in
 * DefaultConfigInfo, and most of them fill missing rule sections with AddMissingConfigItems before
 * returning. Most methods swallow errors and return null, an empty list or a new empty
 * MarkingConfigVM instead.
 */
using ZenveFen.Repository.Common;
using ZenveFen.Repository.Configuration;
using ZenveFen.Repository.Repositories.Interfaces;
using ZenveFen.Utilities;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace ZenveFen.Revit.FramingExtensions4D.Classes.CNC.MarkingConfig
{
    public class MarkingConfigRepository : IConfigurationFilesRepositorySimple<MarkingConfigVM>
    {
        /// <summary>
        /// Folder the files are read from; assigning it through Path does not reload the cache.
        /// </summary>
        string _path;

        /// <summary>
        /// Result of the last ReLoad; an entry's Item can be null, which the null checks below
        /// allow for.
        /// </summary>
        IEnumerable<DeserializedObjectFromFile<MarkingConfigVM>> _configurations;


        /// <summary>
        /// Name of the configuration marked as default; read in the constructor and read again only
        /// by GetDefaultConfig(true).
        /// </summary>
        private DefaultConfigurationNameProvider _defaultConfigInfo;


        public DefaultConfigurationNameProvider DefaultConfigInfo
        {
            get => _defaultConfigInfo;
            set => _defaultConfigInfo = value;
        }

        public IEnumerable<DeserializedObjectFromFile<MarkingConfigVM>> Configurations
        {
            get => _configurations;
        }

        public string Path
        {
            get => _path;
            set => _path = value;
        }


        /// <summary>
        /// This file holds the default-name record in the same folder, so it is excluded from
        /// loading as a configuration.
        /// </summary>
        string _excludeFile = "_Default_Configuration.xml";


        public MarkingConfigRepository(string path)
        {
            try
            {
                _path = path;
                //create parent and child folders
                Directory.CreateDirectory(_path);
                // Read after the folder exists, so the default-name record is looked up in the
                // same folder the configurations come from.
                _defaultConfigInfo = DefaultConfigurationNameProvider.GetDefaultConfigInfo(_path);
                ReLoad();
            }
            catch
            {
            }
        }

        public void ReLoad()
        {
            var spt = new SerializedTypeProvider(_path);

            spt.ExcludeNames = new List<string>()
            {
                _excludeFile
            };
            // Replaces the cached set wholesale; Items handed out earlier are not the objects in
            // the new set.
            _configurations = spt.GetObjectsAndFileInfoFromPath<MarkingConfigVM>(true);
        }

        /// <summary>
        /// When no entry matches the stored name, or the lookup throws, the first entry with an
        /// Item not named "-1" is returned, or null if there is none. Example: default "Walls" with
        /// entries "-1" and "A" returns "A". Only the matched path calls AddMissingConfigItems.
        /// </summary>
        public DeserializedObjectFromFile<MarkingConfigVM> GetDefaultConfig()
        {
            try
            {
                // A configuration with a null Item throws in this lambda; the catch then falls
                // through to the first entry not named "-1".
                var found = _configurations.FirstOrDefault(x => x.Item.ConfigurationName == _defaultConfigInfo.ConfigurationName);
                if (found != null && found.Item != null)
                {
                    // Older files may lack newer rule sections; AddMissingConfigItems fills them
                    // before the configuration is used.
                    found.Item.AddMissingConfigItems();
                    return found;
                }
            }
            catch
            {

            }

            return _configurations.FirstOrDefault(x => x.Item != null && x.Item.ConfigurationName != "-1");
        }


        /// <summary>
        /// With refresh true the default-name record is reread from disk first, so a default
        /// persisted since construction counts; the cached configurations themselves are not
        /// reloaded.
        /// </summary>
        public DeserializedObjectFromFile<MarkingConfigVM> GetDefaultConfig(bool refresh)
        {
            if (refresh)
            {
                _defaultConfigInfo = DefaultConfigurationNameProvider.GetDefaultConfigInfo(_path);
            }

            return this.GetDefaultConfig();
        }

        /// <summary>
        /// Returns the view model, not the file entry, and reloads once if the cache is empty. A
        /// match by default name wins, otherwise the first loaded configuration; with nothing
        /// loaded it returns a new MarkingConfigVM instead of null.
        /// </summary>
        public MarkingConfigVM GetDefaultConfigItem()
        {
            try
            {
                if (_configurations.Count() == 0)
                {
                    ReLoad();
                }

                var baseInfos = GetConfigBaseInfo(false);
                if (!baseInfos.IsNullOrEmptyIList())
                {
                    var defaultConfig = baseInfos.FirstOrDefault(x => x.ConfigurationName == _defaultConfigInfo.ConfigurationName);

                    if (defaultConfig != null)
                    {
                        defaultConfig.AddMissingConfigItems();
                        return defaultConfig;
                    }

                    //if no items were found, regardless of whether looked not at name => return first available configuration, if any
                    defaultConfig = GetConfigBaseInfo(false).First();
                    if (defaultConfig != null)
                    {
                        defaultConfig.AddMissingConfigItems();
                        return defaultConfig;
                    }
                }
            }
            catch
            {
            }
            return new MarkingConfigVM();
        }

        /// <summary>
        /// The list is new, but its elements are the cached Items, so edits made through it change
        /// the cache. Entries without an Item are skipped.
        /// </summary>
        public List<MarkingConfigVM> GetConfigBaseInfo(bool addToCount = false)
        {
            var baseInfos = new List<MarkingConfigVM>();
            try
            {
                foreach (var configuration in _configurations)
                {
                    if (configuration != null && configuration.Item != null)
                    {
                        configuration.Item.AddMissingConfigItems();
                        baseInfos.Add(configuration.Item);
                    }
                }
            }
            catch
            {
            }
            return baseInfos;
        }

        /// <summary>
        /// The name comparison is exact and case-sensitive; if names repeat, the first match wins.
        /// </summary>
        public MarkingConfigVM GetConfiguration(string name)
        {
            MarkingConfigVM m = null;
            try
            {
                // An unknown name makes FirstOrDefault return null and .Item throw; the catch
                // turns that into a null result.
                m = _configurations.FirstOrDefault(x => x.Item.ConfigurationName == name).Item;
                if (m != null)
                {
                    m.AddMissingConfigItems();
                }
            }
            catch
            {

            }
            return m;
        }

        /// <summary>
        /// Builds a separate repository for the derived subfolder, creating the folder if needed,
        /// so callers get the default item without an open manager.
        /// </summary>
        public static MarkingConfigVM GetDefaultConfigStatic(string parentConfigDirectory)
        {
            string path = MarkingConfigVM.GetPath(parentConfigDirectory);
            var rep = new MarkingConfigRepository(path);
            return rep.GetDefaultConfigItem();
        }

        /// <summary>
        /// Unlike GetDefaultConfigItem, this returns null when no configuration has the default
        /// name, and it does not reload an empty cache.
        /// </summary>
        public MarkingConfigVM GetCurrentConfig()
        {
            MarkingConfigVM cfg = null;
            try
            {

                if (_configurations.Count() > 0)
                {
                    cfg = this.GetConfigBaseInfo(false).FirstOrDefault(x => x.ConfigurationName == _defaultConfigInfo.ConfigurationName);
                    if (cfg != null)
                    {
                        cfg.AddMissingConfigItems();
                    }
                }
                
            }
            catch
            {

            }
            return cfg;
        }

    
    }
}
