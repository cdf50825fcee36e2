/*
 * Keeps the workshop-drawing configurations (DefaultWorkShopmanager items) that are stored as XML
 * files in one directory. Loading reads every file; if none are found, it writes library defaults
 * to disk and loads again. Each loaded configuration is then bound to a Revit document by
 * RefreshConfigValuesAfterReadFromFile, which sets the document, re-hooks change events, resolves
 * view, tag and dimensioning templates, and rebuilds sheet items. A second constructor wraps one
 * in-memory configuration instead of reading files. The static helpers build a new repository from
 * the workshop-drawing configuration path on every call, so each call reloads from disk.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using Ac.Mui;
using ZenveFen.Repository.Common;
using ZenveFen.Repository.Repositories.Interfaces;
using ZenveFen.Repository.Configuration;
using ZenveFen.Revit.FramingExtensions4D.Forms.SmartAssemblies.DimensioningConfig;
using ZenveFen.Revit.FramingExtensions4D.Classes.WorkShop;
using ZenveFen.Revit.FramingExtensions4D.Classes.WorkShop.FramingDimensionConfig;
using ZenveFen.Revit.FramingExtensions4D.Classes.WorkShop.Managers.xx;
using ZenveFen.Revit.FramingExtensions4D.Classes.WorkShop.VM;
using ZenveFen.Revit.FramingDimensioning.BusinessLogic.Model.Rule;
using ZenveFen.Revit.FramingExtensions4D.Classes.Dimensions;
using ZenveFen.Revit.FramingExtensions4D.Frame.Layers;
using System.IO;
using Autodesk.Revit.DB;
using ZenveFen.Revit.FramingExtensions4D.Classes.WorkShop.CustomViews;

namespace ZenveFen.Revit.FramingExtensions4D.Classes.XmlConfigurations
{
    public class AssemblyViewConfigRepository : IConfigurationFilesRepositorySimple<DefaultWorkShopmanager>
        {
            public DefaultConfigurationNameProvider DefaultConfigInfo
            {
                get { return _defaultConfigInfo; }
                set { _defaultConfigInfo = value; }

            }

            private string _path;
            private Document _doc;
            /// <summary>
            /// Each entry pairs a deserialized configuration with its file path; this is null if a
            /// constructor fails before it is assigned.
            /// </summary>
            private IEnumerable<DeserializedObjectFromFile<DefaultWorkShopmanager>> _configurations;
            private DefaultConfigurationNameProvider _defaultConfigInfo;

            public IEnumerable<DeserializedObjectFromFile<DefaultWorkShopmanager>> Configurations
            {
                get { return _configurations; }

            }

            /// <summary>
            /// Construction order matters: the directory must exist before the default-name info
            /// and the files are read from it, and loading must finish before the configurations
            /// are bound to the document. Every exception is swallowed, so a failed step leaves the
            /// remaining fields unset.
            /// </summary>
            public AssemblyViewConfigRepository(string path, Document doc, Boolean checkForNotFound = true)
            {

                try
                {
                    _path = path;
                    _doc = doc;

                    Directory.CreateDirectory(_path);

                    _defaultConfigInfo = DefaultConfigurationNameProvider.GetDefaultConfigInfo(_path);

                    ReLoad(checkForNotFound);

                    // The returned list is discarded; the call is made because it mutates each
                    // loaded configuration in place, binding it to the document.
                    GetConfigBaseInfo(doc);
                }
                catch { }
            }

            /// <summary>
            /// Wraps a single configuration held in memory and reads no configuration files. Its
            /// dimensioning choices come from the instance's own dimension configurations rather
            /// than from the document.
            /// </summary>
            public AssemblyViewConfigRepository(string path, Document doc, AssemblyViewInstanceConfig configurationInstance)
            {
                try
                {
                    _path = path;

                    Directory.CreateDirectory(_path);

                    _defaultConfigInfo = DefaultConfigurationNameProvider.GetDefaultConfigInfo(_path);

                    var tempDefaultConfig = configurationInstance.Configuration;
                    // The file path is built from the configuration name, so two configurations
                    // with the same name map to the same file.
                    _configurations = new List<DeserializedObjectFromFile<DefaultWorkShopmanager>>() { (new DeserializedObjectFromFile<DefaultWorkShopmanager>(tempDefaultConfig, _path + "\\" + tempDefaultConfig.ConfigurationName + ".xml")), };

                    var allDimensionSettings = configurationInstance.DimensionConfigurations.Select(d => new GuidAndName(d.GUID, d.ConfigurationName)).ToList();

                    // A None entry is added so that items with no dimensioning template still
                    // resolve to an entry in the list.
                    allDimensionSettings.Add(new GuidAndName(DimensioningConfigItem.NoneGuid, Localization.GetString("globalListItemNone", "-- None --")));

                    allDimensionSettings = allDimensionSettings.OrderBy(x => x.Name).ToList();

                    RefreshConfigValuesAfterReadFromFile(doc, false, tempDefaultConfig, allDimensionSettings);
                }
                catch
                { }
            }

            public String GetFullPath(String fileName)
            {
                return Path.Combine(_path, fileName);
            }

            /// <summary>
            /// Reads only file entries, and creates defaults only when nothing was read and
            /// checkForNotFound is true. The non-short-circuit &amp; evaluates Any() in either
            /// case.
            /// </summary>
            public void ReLoad(Boolean checkForNotFound = true)
            {
                var repoXml = new SerializedTypeProvider(_path);
                _configurations = repoXml.GetObjectsAndFileInfoFromPath<DefaultWorkShopmanager>(false);

                if (!_configurations.Any() & checkForNotFound)
                {
                    OnNoConfigurationFoundCreateDefault();
                }

            }

            /// <summary>
            /// Writes each library configuration to disk and then reloads with checkForNotFound
            /// false. If the library also yields nothing, that reload does not come back here, so
            /// there is no endless recursion.
            /// </summary>
            private void OnNoConfigurationFoundCreateDefault(bool checkForNotFound = true)
            {
                try
                {
                    var newConfig = new AssemblyViewConfigRepositoryFromLibrary(_doc);
                    foreach (var item in newConfig.Configurations)
                    {
                        item.Item.Persist("");
                    }

                    ReLoad(false);
                }
                catch
                { }
            }

            /// <summary>
            /// Looks for the configuration whose name matches the stored default name. First throws
            /// when nothing matches, and the catch then falls back to the first configuration whose
            /// name is not "-1", or null if there is none.
            /// </summary>
            public DeserializedObjectFromFile<DefaultWorkShopmanager> GetDefaultConfig()
            {
                try
                {
                    //Get Defualt Config that is Set
                    var temp = this.Configurations.First(x => x.Item.ConfigurationName == _defaultConfigInfo.ConfigurationName);

                    if (temp != null)
                    {
                        return temp;
                    }
                }
                catch { }

                return this.Configurations.FirstOrDefault(x => x.Item.ConfigurationName != "-1");

            }

            /// <summary>
            /// Unlike GetDefaultConfig, this returns configurations already bound to the document.
            /// It tries the stored default name first, then the first configuration. If the list is
            /// empty, First throws and the catch returns a new DefaultWorkShopmanager for the
            /// document, so the result is never null.
            /// </summary>
            public DefaultWorkShopmanager GetDefaultConfigItem(Document doc)
            {
                try
                {
                    // A null _configurations makes Any() throw, which also reaches the final
                    // fallback.
                    if (!_configurations.Any())
                    {
                        ReLoad();
                    }

                    var configs = GetConfigBaseInfo(doc);

                    var temp = configs.FirstOrDefault(x => x.ConfigurationName == _defaultConfigInfo.ConfigurationName);

                    if (temp != null)
                    {
                        return temp;
                    }

                    temp = configs.First();

                    if (temp != null)
                    {
                        return temp;
                    }
                }
                catch { }

                return new DefaultWorkShopmanager(doc);
            }

            /// <summary>
            /// Every call rebinds every configuration to the given document, so the items returned
            /// are the same objects held in Configurations, not copies. An exception partway
            /// through returns only the configurations bound so far.
            /// </summary>
            public List<DefaultWorkShopmanager> GetConfigBaseInfo(Document doc, Boolean addToCount = false)
            {
                var lstBase = new List<DefaultWorkShopmanager>();

                try
                {
                    // The document's dimensioning configurations are read once here and shared by
                    // every configuration, instead of being looked up again for each one.
                    var allDimensionSettings = DimensioningConfigItem.GetAllDimensioningConfigs(doc);

                    foreach (var config in Configurations)
                    {
                        if (config != null)
                        {
                            RefreshConfigValuesAfterReadFromFile(doc, addToCount, config.Item, allDimensionSettings);

                            lstBase.Add(config.Item);
                        }
                    }
                }
                catch
                { }
                return lstBase;
            }

            /// <summary>
            /// Prepares one deserialized configuration for use with a document. The document is
            /// attached first, because the template lookups that follow depend on it. If
            /// dimensionConfigs is null, dimensioning templates are resolved from the document;
            /// otherwise they come from the given list. Each block has its own catch, so a failure
            /// in one block does not stop the next.
            /// </summary>
            public static void RefreshConfigValuesAfterReadFromFile(Document doc, bool addToCount, DefaultWorkShopmanager config, List<GuidAndName> dimensionConfigs = null)
            {
                try
                {
                    if (config.AssemblyViewsConfig != null)
                    {
                        try
                        {
                            config.Doc = doc;
                            config.AssemblyViewsConfig.Doc = doc;

                            config.AssemblyViewsConfig.AssemblyViewConfigItems.ForEach(x =>
                            {
                                // Unsubscribing before subscribing keeps exactly one handler per
                                // item, even when the same configuration is refreshed many times.
                                x.PropertyChanged -= config.OnItemPropertyChanged;
                                x.PropertyChanged += config.OnItemPropertyChanged;
                            });
                        }
                        catch
                        { }

                        try
                        {
                            // Items without a view template are filtered out, because their
                            // ViewTemplate is null and the handler cannot be attached to it.
                            config.AssemblyViewsConfig.AssemblyViewConfigItems.FindAll(y => y.ViewTemplate != null).ForEach(x =>
                            {
                                x.ViewTemplate.PropertyChanged -= config.OnItemPropertyChanged;
                                x.ViewTemplate.PropertyChanged += config.OnItemPropertyChanged;
                            });
                        }
                        catch
                        { }

                        try
                        {
                            config.AssemblyViewsConfig.AssemblyViewConfigItems.ForEach(x =>
                            {
                                x.SetDoc(doc);
                            });
                        }
                        catch
                        { }

                        AssemblyViewConfig.PostGet(config.AssemblyViewsConfig, doc);


                        // With addToCount true, the item list is padded with empty entries up to
                        // 20, for example 7 items become 20; if there are already 20 or more,
                        // nothing is added.
                        if (addToCount)
                        {
                            config.AssemblyViewsConfig.AddEmptyUpToCount(20);
                        }

                        config.AssemblyViewsConfig.SetAllViewTemplates(doc);
                        config.AssemblyViewsConfig.SetAllTagTemplates(doc);

                        if (dimensionConfigs == null)
                        {
                            config.AssemblyViewsConfig.SetAllDimensioningTemplates(doc);
                        }
                        else
                        {
                            config.AssemblyViewsConfig.SetAllDimensioningTemplates(dimensionConfigs);
                        }

                        config.AssemblyViewsConfig.DetailViewNameSettings.SynchronizeSelectedWithAvailabale();
                    }
                }
                catch { }

                // This runs outside the try, so sheet items are still rebuilt when any earlier
                // step has failed.
                if (config != null)
                {
                    FixSheetStuff(config, doc);
                }
            }

            private static void MigrateOldDimensioningConfigsToNew(DefaultWorkShopmanager config, Document doc)
            {
                try
                {
                    if (GLOBAL_PARAMETERS.IsFramingTool)
                    {
                        var itemsWithDimesions = config.AssemblyViewsConfig.AssemblyViewConfigItems.FindAll(x => (x.DimensioningTemplate != null) && (x.DimensioningTemplate.DimensioningGUID.GUID != DimensioningConfigItem.NoneGuid));

                        if (itemsWithDimesions.Any())
                        {
                            var frameDimepositry = new FrameDimensionConfigRepository();

                            var frameDimensionConfigsAvailable = frameDimepositry.GetConfigBaseInfo(false);

                            var newConfigToSet = SmartDimensionConfigurationRepository.GetDefaultConfiguration(doc);

                            if (newConfigToSet != null)
                            {
                                foreach (var itemWithDimension in itemsWithDimesions)
                                {
                                    if (frameDimensionConfigsAvailable.Any(x => x.GUID == itemWithDimension.DimensioningTemplate.DimensioningGUID.GUID))
                                    {
                                        itemWithDimension.DimensioningTemplate.DimensioningGUID = new GuidAndName(newConfigToSet.ID.ToString(), newConfigToSet.Name);
                                    }
                                }
                            }

                        }
                    }
                }
                catch { }
            }

            /// <summary>
            /// Replaces every item marked as a sheet that is not an AssemblyViewSheetConfigItem
            /// with a new sheet item at the same index. The new item keeps the old item's create
            /// flag, view name and view template, and gets the title block symbol from the sheet
            /// configuration.
            /// </summary>
            private static void FixSheetStuff(DefaultWorkShopmanager defaultWorkShopmanager, Document doc)
            {

                try
                {
                    if (defaultWorkShopmanager != null)
                    {
                        if (defaultWorkShopmanager.AssemblyViewsConfig != null)
                        {
                            // IF SHEETS SHOULE DBE FEEFIX THEM
                            var sheetsToFix = defaultWorkShopmanager.AssemblyViewsConfig.AssemblyViewConfigItems.FindAll(x => x.AssemblieViewType == RevitAssemblyViewType.Sheet && !(x is AssemblyViewSheetConfigItem));

                            if (sheetsToFix.Count > 0)
                            {
                                // Each replacement finds its slot with IndexOf on the original
                                // object. If that item is no longer in the list, the index is -1,
                                // the assignment throws, and only that item is skipped.
                                for (int i = sheetsToFix.Count - 1; i >= 0; i--)
                                {
                                    try
                                    {
                                        var indexOfTheItem = defaultWorkShopmanager.AssemblyViewsConfig.AssemblyViewConfigItems.IndexOf(sheetsToFix[i]);

                                        defaultWorkShopmanager.AssemblyViewsConfig.AssemblyViewConfigItems[indexOfTheItem] = new AssemblyViewSheetConfigItem(defaultWorkShopmanager.AssemblyViewsConfig.SheetConfig.GetTitleBlockSymbol(doc), RevitAssemblyViewType.Sheet, sheetsToFix[i].IsCreateViewOrCreateFreeView(WorkshopViewType.AssemblyView), sheetsToFix[i].ViewName, doc, sheetsToFix[i].ViewTemplate, false);
                                    }
                                    catch { }

                                }
                            }
                        }
                    }

                }
                catch { }
            }

            /// <summary>
            /// Returns the first configuration with that exact name, or null when none matches or
            /// Configurations is null. Unlike GetDefaultConfigItem, it does not bind the result to
            /// a document.
            /// </summary>
            public DefaultWorkShopmanager GetConfiguration(string name)
            {
                DefaultWorkShopmanager result = null;

                try
                {
                    var temp = this.Configurations.FirstOrDefault(x => x.Item.ConfigurationName == name);

                    if (temp != null)
                    {
                        result = temp.Item;
                    }

                }
                catch { }
                return result;
            }

            public DefaultWorkShopmanager GetDefaultConfig(FrameLayerType frameLayerType)
            {
                return null;
            }

            /// <summary>
            /// Builds a repository from the configured workshop-drawing path. Because the path
            /// constructor is used, this can create default files on disk when the directory is
            /// empty.
            /// </summary>
            public static DefaultWorkShopmanager GetDefaultConfig(Document doc)
            {
                var workshopDrawinConfigPath = GLOBAL_PARAMETERS.GetWorkshopDrawingConfigurationPath();

                var assemblyViewRepositry = new AssemblyViewConfigRepository(workshopDrawinConfigPath, doc);

                var defaultConfigFile = assemblyViewRepositry.GetDefaultConfigItem(doc);

                return defaultConfigFile; 
            }

            public static DefaultWorkShopmanager GetConfigByName(Document doc, string configurationName)
            {
                var workshopDrawinConfigPath = GLOBAL_PARAMETERS.GetWorkshopDrawingConfigurationPath();

                var assemblyViewRepositry = new AssemblyViewConfigRepository(workshopDrawinConfigPath, doc);

                return assemblyViewRepositry.GetConfiguration(configurationName); ;
            }

            /// <summary>
            /// Every call creates and loads a fresh repository; callers that need several lookups
            /// can keep the returned instance instead of calling the static helpers again.
            /// </summary>
            public static AssemblyViewConfigRepository GetRepository(Document doc)
            {
                var workshopDrawinConfigPath = GLOBAL_PARAMETERS.GetWorkshopDrawingConfigurationPath();

                AssemblyViewConfigRepository assemblyViewRepositry = new AssemblyViewConfigRepository(workshopDrawinConfigPath, doc);

                return assemblyViewRepositry;
            }
        }
}
