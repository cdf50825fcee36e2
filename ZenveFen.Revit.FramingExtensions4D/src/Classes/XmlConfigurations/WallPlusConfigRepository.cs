/*
 * Loads framing configurations stored as XML in the framing configurations folder and brings each
 * one up to date as it is read. ReLoad deserializes the files, runs a chain of migrations on every
 * item, then hands the item to CustomConnectionLinkToConfiguration. Lookups by name, by GUID
 * through a layer configuration, or by default name all read the in-memory list, while
 * GetConfigurationByName reads a single file directly. A shared instance is held in CacheManager,
 * and Persist (when given a name) and Delete remove it from the cache.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Autodesk.Revit.DB;
using ZenveFen.Repository.Common;
using ZenveFen.Repository.Configuration;
using ZenveFen.Repository.Repositories.Interfaces;
using ZenveFen.Revit.FramingExtensions4D.Classes.Cache.GlobalCache;
using ZenveFen.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig;
using ZenveFen.Revit.FramingExtensions4D.Classes.Joins.CustomFramingJoins.Controlers;
using ZenveFen.Revit.FramingExtensions4D.Classes.Utils;
using ZenveFen.Revit.FramingExtensions4D.Frame.Layers;
using Tallenex.Revit.Framing4D.UI.ViewModels;

namespace ZenveFen.Revit.FramingExtensions4D.Classes.XmlConfigurations
{
    public class WallPlusConfigRepository : IConfigurationFilesRepositorySimple<FrameConfigurationInfo>
    {
        private readonly string _path;

        private IEnumerable<DeserializedObjectFromFile<FrameConfigurationInfo>> _configurations;
        private readonly DefaultConfigurationNameProvider _defaultConfigInfo;

        /// <summary>
        /// Gets the existing configurations
        /// </summary>
        public IEnumerable<DeserializedObjectFromFile<FrameConfigurationInfo>> Configurations => _configurations;

        public WallPlusConfigRepository(string path)
        {
            // Setup failures are swallowed, and a failure before ReLoad leaves Configurations
            // null.
            try
            {
                _path = path;
                System.IO.Directory.CreateDirectory(_path);
                _defaultConfigInfo = DefaultConfigurationNameProvider.GetDefaultConfigInfo(_path);
                ReLoad();
            }
            catch
            {
                // ignored
            }
        }


        public void ReLoad()
        {
            var serializedTypeProvider = new SerializedTypeProvider(_path);
            _configurations = serializedTypeProvider.GetObjectsAndFileInfoFromPath<FrameConfigurationInfo>(false);

            try
            {
                // The migrations run in a fixed order on each item, and the middle steps each sit
                // in their own try, so one failing step does not block the next. The plate
                // migration and the link call are outside those blocks. An exception from either
                // reaches the outer catch and leaves the remaining items unprocessed.
                foreach (var item in _configurations)
                {
                    ZenveFen.Revit.FramingExtensions4D.Classes.DataClasses.Plate.SeparateSlopedNonSlopedPlatesMigrate.Migrate(item?.Item);
                    try
                    {
                        item.Item.DefaultWallFrame.ToolsSettings.CheckAndFixToolSettingsCompatability();
                    }
                    catch
                    {
                    }
                    
                    try
                    {
                        item.Item.DefaultBottomPlateInfo?.MigrateCutBottomPlateSettings();
                        item.Item.DefaultBottomPlatePadInfo?.MigrateCutBottomPlateSettings();
                    }
                    catch
                    {
                    }

                    try
                    {
                        new MigrateFrameEndsAndTToCustomJoins().Migrate(item.Item);
                    }
                    catch
                    {
                    }
                    
                    CustomConnectionLinkToConfiguration.OnFrameConfigurationDeserialized(item?.Item);
                }
            }
            catch
            {
            }
        }



        public DeserializedObjectFromFile<FrameConfigurationInfo> GetDefaultConfig()
        {
            try
            {
                // First throws when the default name matches nothing or the name provider is null,
                // and the catch then falls through to the first configuration not named "-1".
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

        public List<FrameConfigurationBase> GetConfigBaseInfo()
        {
            var configurationNameList = new List<FrameConfigurationBase>();

            try
            {
                foreach (var item in Configurations)
                {
                    if (item != null)
                    {
                        configurationNameList.Add(new FrameConfigurationBase(item.Item.ConfigurationName, item.Item.GUID ,item.Item.DefaultCommonFramingSettings.ConfigType, item.Item.DefaultCommonFramingSettings.MaterialClass, null));
                    }
                }

                // A configuration is listed only if a subfolder with its exact name exists under
                // _path; for example, "Standard" is kept only when _path/Standard is a directory.
                // An exception while building the list, such as a null
                // DefaultCommonFramingSettings, skips this filter and returns the entries gathered
                // so far.
                configurationNameList.RemoveAll(x =>
                    !System.IO.Directory.Exists(System.IO.Path.Combine(_path, x.Name)));
            }
            catch
            {
            }

            return configurationNameList;
        }

        public FrameConfigurationInfo GetConfiguration(string name)
        {
            FrameConfigurationInfo config = null;

            try
            {
              

                // Returns null when no loaded configuration has exactly that name.
                config = Configurations.FirstOrDefault(x => x.Item.ConfigurationName == name)
                    ?.Item;


            }
            catch
            {
            }

            return config;
        }

        public static FrameConfigurationInfo GetConfigurationByName(string name)
        {
            FrameConfigurationInfo config = null;

            try
            {
                // Reads <name>.xml straight from the repository folder, bypassing the cache and
                // the migrations that ReLoad applies; a missing file or a failed read gives null.
                var path = System.IO.Path.Combine(GetConfigurationsRepositoryPath(), name + ".xml");

                if (System.IO.File.Exists(path))
                {
                    config = (FrameConfigurationInfo)ZenveFen.Utilities.AppDomainUtils.ApplicationData.DeserializeXmlFromPath(
                        typeof(FrameConfigurationInfo), path, false);
                }
            }
            catch
            {
            }

            return config;
        }

        public FrameConfigurationInfo GetConfiguration(HostObjectLayerConfigVM layerConfigVM)
        {
            FrameConfigurationInfo config = null;

            try
            {
                // update config name from config GUID
                try
                {
                    // When a GUID is present, the name stored on layerConfigVM is overwritten with
                    // the name of the configuration holding that GUID, so the lookup below goes by
                    // GUID rather than by the old name. If no configuration has that GUID, First
                    // throws and the existing name is kept.
                    if (!String.IsNullOrWhiteSpace(layerConfigVM.ConfigurationGUID))
                    {
                        layerConfigVM.ConfigurationName = _configurations
                            .First(x => x.Item.GUID == layerConfigVM.ConfigurationGUID).Item.ConfigurationName;
                    }
                }
                catch
                {
                    // ignore
                }


                config = GetConfiguration(layerConfigVM.ConfigurationName);
            }
            catch
            {
            }

            return config;
        }

        public static WallPlusConfigRepository GetConfigurationsRepository()
        {
            // CacheManager receives a factory that builds and loads a repository over the framing
            // configurations path.
            var repo = CacheManager.Get<WallPlusConfigRepository>(() =>
            {
                return new WallPlusConfigRepository(GetConfigurationsRepositoryPath());
            });
            return repo;
        }



        public static WallPlusConfigRepository GetCachedConfigurationsRepository(bool initNewIfNoCache = true)
        {
            if (initNewIfNoCache)
            {
                return GetConfigurationsRepository();
            }
            // Without a factory, the result depends only on what CacheManager already holds.
            return CacheManager.Get<WallPlusConfigRepository>();
        }


        public static string GetConfigurationsRepositoryPath(bool createIfNotExists = true)
        {
            var path = ConfigurationRepositoryPathUtils.GetPathToFramingConfigurations();
            try
            {
                // The folder is created only when it is missing and createIfNotExists is true;
                // creation errors are ignored and the path is returned either way.
                if (!System.IO.Directory.Exists(path))
                {
                    if (createIfNotExists)
                    {
                        System.IO.Directory.CreateDirectory(path);
                    }
                }
            }
            catch
            {
                // ignored
            }

            return path;
        }




        public void Persist(FrameConfigurationInfo config, Document doc = null, string configurationName = "")
        {
            if (config != null)
            {
                config.Persist(configurationName);

                // The cached repository is evicted only when a configuration name is given, so
                // saving with an empty name leaves the cached instance as it was.
                if (!String.IsNullOrWhiteSpace(configurationName))
                {
                    CacheManager.Remove<WallPlusConfigRepository>();
                }
            }
        }

        public void Delete(FrameConfigurationInfo config)
        {
            if (config != null)
            {
                // Once the file is deleted, the cached repository is evicted for any non-null
                // config.
                config.DeleteFile();
                CacheManager.Remove<WallPlusConfigRepository>();
            }
        }
    }
}
