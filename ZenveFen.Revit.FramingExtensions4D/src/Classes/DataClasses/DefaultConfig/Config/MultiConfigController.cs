/*
 * Drives a picker for saved framing configurations. It loads the configurations of the currently
 * filtered configuration type from the cached repository, binds them to a combo box, chooses the
 * default or a fallback entry, and sets the save, save-as, rename and delete buttons. It then
 * walks the loaded configurations and fills their door, window, system-opening and join range
 * models with lists of selectable sub-configurations. Where no join configuration exists, it
 * creates and persists a default one. The constructor hands RefreshControls back to the caller
 * through a ref delegate, and each refresh rebuilds the list, the selection, the last-used
 * configuration and the range wiring in that order. Exceptions are caught and dropped throughout,
 * so a failing step leaves the controls partly filled rather than throwing.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Controls;
using ZenveFen.Revit.FramingExtensions4D.Classes.Configuration.ConfigurationFilters;
using ZenveFen.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.OpeningModel.Configurations;
using ZenveFen.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.Util;
using ZenveFen.Revit.FramingExtensions4D.Classes.DataClasses.Opening.OpeningModel;
using ZenveFen.Revit.FramingExtensions4D.Classes.Utils;
using ZenveFen.Revit.FramingExtensions4D.Classes.WorkShop.VM;
using ZenveFen.Revit.FramingExtensions4D.Classes.XmlConfigurations;
using ZenveFen.Revit.WPFStyles.EventsHandlers.WeakAction;
using Ac.Mui;
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.Structure;
using ZenveFen.Utilities.AppDomainUtils;
using System.IO;
using ZenveFen.Repository.Common;

namespace ZenveFen.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.Config
{
    public class MultiConfigController : MultiConfigControllerBase<FrameConfigurationInfo>, IMultiConfigController
    {
      

        /// <summary>
        /// Configuration that was selected after the last refresh. It decides whether the buttons
        /// switch to save-as only when the list comes back empty, and it is what
        /// SaveAsClickedOnNoConfiguration clones.
        /// </summary>
        private FrameConfigurationInfo _lastUsedConfiguration;

        /// <summary>
        /// The base constructor receives saveAs before save, which is the reverse of this
        /// constructor's own parameter order.
        /// </summary>
        public MultiConfigController(Document doc, ComboBox cb,
            Button save,
            Button saveAs,
            Button rename,
            Button delete
            , BeamTypesCahce beamCache
            , BeamTypesCahce globalDetails
            , ref Action<ConfigurationType, StructuralMaterialType> refreshControls)
            : base(cb, saveAs, save, rename, delete, beamCache, globalDetails, doc)
        {
            // Assigning through the ref parameter gives the caller a delegate it can invoke later
            // to refilter the controls by configuration type and material.
            refreshControls = new Action<ConfigurationType, StructuralMaterialType>(RefreshControls);

            var defaultConfig = DefaultConfigurationName.GetCurrentConfig();
            DefaultConfig = DefaultConfigurationName.GetConfig().ConfigurationName;


            // The default configuration's type comes from its common framing settings. It is then
            // run through the filter model together with the default name, which may replace it
            // before the first refresh.
            var ct = defaultConfig.DefaultCommonFramingSettings.ConfigType;
            ct = FrameConfigurationsFilterVm.Get().Model.Apply(DefaultConfig, ct);

            RefreshControls(ct, GLOBAL_STATE.GetCurrentStructuralMaterialType());
        }

        /// <summary>
        /// Passing NONE or Undefined keeps the previous filter value, so a caller can change one
        /// filter alone; for example RefreshControls(ct) leaves the material filter as it was. The
        /// saved list is rebuilt first and the base control setup runs after it, and an exception
        /// from either is dropped.
        /// </summary>
        public void RefreshControls(ConfigurationType ct, StructuralMaterialType mt = StructuralMaterialType.Undefined)
        {
            try
            {
                if (ct != ConfigurationType.NONE)
                {
                    filterByConfigurationType = ct;
                }

                if (mt != StructuralMaterialType.Undefined)
                {
                    _filterByMateral = mt;
                }

                SetSavedConfiguration();

                SetConfigurationControls();
            }
            catch (Exception)
            {
                //ignore
            }
        }

        private void SetSavedConfiguration()
        {
            try
            {
                ComboBox comboBox = _comboBoxSavedConfiguration;
                // Clearing ItemsSource before reloading detaches the combo box from the old list
                // while Configs is replaced.
                comboBox.ItemsSource = null;

                GetSavedConfigurations();

                // Configs ends up empty when the placeholder entry is disabled in global settings
                // and no saved configuration matches, or when loading fails early. If a previous
                // configuration exists, only save-as stays enabled so a copy of it can still be
                // saved.
                if (Configs != null && Configs.Count == 0 && _lastUsedConfiguration != null)
                {

                    this._buttonDelete.IsEnabled = false;
                    this._buttonRename.IsEnabled = false;
                    this._buttonSave.IsEnabled = false;
                    this._buttonSaveAs.IsEnabled = true;
                }

                if (Configs != null)
                {
                    comboBox.ItemsSource = Configs;
                    comboBox.DisplayMemberPath = "ConfigurationName";

                    FrameConfigurationInfo selectedItem = null;

                    // The default configuration is chosen by name only if it was loaded and
                    // IsAllTypesValid marked it valid. Otherwise the first entry whose name
                    // differs from the localized please-select caption is used, and index 0 is the
                    // last resort.
                    if (!string.IsNullOrWhiteSpace(DefaultConfig))
                    {
                        selectedItem = Configs.Find(x => x.ConfigurationName == DefaultConfig);
                    }

                    if (selectedItem != null && selectedItem.IsValid)
                    {
                        try
                        {
                            // If assigning the default throws, selection falls back to the same
                            // first-non-placeholder rule used by the else branch.
                            comboBox.SelectedItem = selectedItem;
                        }
                        catch
                        {
                            var firstIfNoDefCfg = Configs.FirstOrDefault(x=> x.ConfigurationName != Localization.GetString("globalCaptionPleaseSelectConfiguration"));
                            if (firstIfNoDefCfg != null)
                            {
                                comboBox.SelectedItem = firstIfNoDefCfg;
                            }
                        }

                    }
                    else
                    {
                        var firstIfNoDefCfg = Configs.FirstOrDefault(x => x.ConfigurationName != Localization.GetString("globalCaptionPleaseSelectConfiguration"));
                        if (firstIfNoDefCfg != null)
                        {
                            comboBox.SelectedItem = firstIfNoDefCfg;
                        }
                        else
                        {
                            comboBox.SelectedIndex = 0;
                        }


                    }



                    // Guards the case where none of the assignments above produced a selection.
                    if (comboBox.SelectedIndex < 0)
                    {
                        comboBox.SelectedIndex = 0;
                    }


                    try
                    {
                        // Reads back what the combo box actually holds, and the lock flag in
                        // GLOBAL_STATE follows whether that configuration is predefined. When
                        // nothing is selected the flag keeps its previous value.
                        _lastUsedConfiguration = GetCurrentlySelectedConfiguration();

                        if (_lastUsedConfiguration != null)
                        {
                            GLOBAL_STATE.IS_LOCKED_CONFIG  = _lastUsedConfiguration.IsPedefinedConfig;
                        }

                    }
                    catch 
                    {
                    }

                    // Configs holds only entries of the filtered configuration type, and
                    // FillRefreshOpeningRangeConfigurations skips other types. So of these seven
                    // calls per bearing type, only the one matching the current filter changes
                    // anything. Non-bearing runs before bearing, and Set writes CT and ConfData to
                    // both wall sides, so the values from the bearing pass are what remain.
                    FillRefreshOpeningRangeConfigurationsNonBearing(ConfigurationType.Wood);
                    FillRefreshOpeningRangeConfigurationsNonBearing(ConfigurationType.SecondaryFrame);
                    FillRefreshOpeningRangeConfigurationsNonBearing(ConfigurationType.Siding);
                    FillRefreshOpeningRangeConfigurationsNonBearing(ConfigurationType.VerticalSiding);
                    FillRefreshOpeningRangeConfigurationsNonBearing(ConfigurationType.WoodLog);
                    FillRefreshOpeningRangeConfigurationsNonBearing(ConfigurationType.WoodNailer);
                    FillRefreshOpeningRangeConfigurationsNonBearing(ConfigurationType.Batting);

                    FillRefreshOpeningRangeConfigurationsBearing(ConfigurationType.Wood);
                    FillRefreshOpeningRangeConfigurationsBearing(ConfigurationType.SecondaryFrame);
                    FillRefreshOpeningRangeConfigurationsBearing(ConfigurationType.Siding);
                    FillRefreshOpeningRangeConfigurationsBearing(ConfigurationType.VerticalSiding);
                    FillRefreshOpeningRangeConfigurationsBearing(ConfigurationType.WoodLog);
                    FillRefreshOpeningRangeConfigurationsBearing(ConfigurationType.WoodNailer);
                    FillRefreshOpeningRangeConfigurationsBearing(ConfigurationType.Batting);
                }


            }
            catch (Exception)
            {
            }
        }

        private void GetSavedConfigurations()
        {
            try
            {
                Configs = new List<FrameConfigurationInfo>();

                
                var folder = WallPlusConfigRepository.GetConfigurationsRepositoryPath(true);

                if (!GLOBAL_SETTINGS.DISABLE_SELECT_CONFIGURATION_CONFIG)
                {
                    // The placeholder carries the current filter type, so the per-type passes in
                    // FillRefreshOpeningRangeConfigurations also wire its range groups.
                    var noConfSelected = new FrameConfigurationInfo("Select Configuration");
                    noConfSelected.DefaultCommonFramingSettings = new CommonFramingSettings();
                    noConfSelected.DefaultCommonFramingSettings.ConfigType = filterByConfigurationType;
                    Configs.Add(noConfSelected);
                }


                // An entry is skipped when it is null, of another configuration type, rejected by
                // the material filter, or has no subfolder named after it under the repository
                // path. An exception on one entry skips only that entry.
                var cfgRepository = WallPlusConfigRepository.GetCachedConfigurationsRepository(true);
                
                foreach (DeserializedObjectFromFile<FrameConfigurationInfo> configFileDeserialized in cfgRepository.Configurations)
                {
                    try
                    {
                        var config  =  configFileDeserialized.Item;

                        if (config != null)
                        {
                            if (config.DefaultCommonFramingSettings.ConfigType != filterByConfigurationType)
                            {
                                continue;
                            }

                            if (!FlterByMaterial(config))
                            {
                                continue;
                            }

                            // Validity is recorded rather than used as a filter, so invalid
                            // configurations still appear in the list.
                            config.IsValid = config.IsAllTypesValid(_doc, beamCache, globalDetails);

                            if (Directory.Exists(System.IO.Path.Combine(folder, config.ConfigurationName)))
                            {
                                try
                                {
                                    // Tool-settings compatibility is adjusted in place; a failure
                                    // here does not stop the configuration from being added.
                                    config.DefaultWallFrame.ToolsSettings.CheckAndFixToolSettingsCompatability();
                                }
                                catch
                                {

                                    
                                }
                                

                                Configs.Add(config);
                            }
                            
                        }

                        
                    }
                    catch
                    {
                        
                    }
                }

                
                GC.Collect();
            }
            catch
            {


            }

            try
            {
                // Runs over every loaded entry, including the placeholder. Because this is a
                // separate try, entries loaded before a loading failure are still reinitialized,
                // but one failing entry here stops the rest.
                foreach (FrameConfigurationInfo frameConfigurationInfo in Configs)
                {
                    FrameConfigurationInfo.ReInitMaterialClass(frameConfigurationInfo);
                }
            }
            catch 
            {
            }
        }

        /// <summary>
        /// Accepts every configuration, so _filterByMateral plays no part in which configurations
        /// are listed here.
        /// </summary>
        private bool FlterByMaterial(FrameConfigurationInfo config)
        {


            return true;
        }




        /// <summary>
        /// Reads configuration files directly from a folder instead of the cached repository. It
        /// applies no type filter and no subfolder check, adds invalid configurations with IsValid
        /// false, and returns null if an exception escapes the inner handlers.
        /// </summary>
        public static List<FrameConfigurationInfo> GetSavedConfigurations(
            string folder,
            Document doc, 
            BeamTypesCahce beamCache, 
            BeamTypesCahce globalDetails)
        {
            try
            {
                var configs = new List<FrameConfigurationInfo>();

                // Path.Combine with a single element returns it unchanged, so subfolder equals
                // folder. GetFileName is asked to create the directory if it is missing.
                var subfolder = System.IO.Path.Combine(new []{folder});
                var initialDir =
                    ApplicationData.GetFileName(subfolder, ApplicationData.FileExistsAction.CreateDirectoryIfNotExists);


                // In library mode the given folder is ignored and the repository path is used
                // instead.
                if (FrameConfigurationInfo.USE_LIBRARY)
                {
                    initialDir = WallPlusConfigRepository.GetConfigurationsRepositoryPath(true);
                }


                string[] files = null;
                try
                {
                    // Only files directly inside the directory are read. If listing fails, files
                    // stays null and the result holds just the placeholder, or is empty when the
                    // placeholder is disabled.
                    files = Directory.GetFiles(initialDir);
                }
                catch 
                {
                }




                if (!GLOBAL_SETTINGS.DISABLE_SELECT_CONFIGURATION_CONFIG)
                {
                    configs.Add(new FrameConfigurationInfo("Select Configuration"));
                }


                if (files != null)
                {
                    foreach (var file in files)
                    {
                        try
                        {
                            // A file that throws while deserializing, or yields null, is skipped
                            // without affecting the others.
                            var config = FrameConfigurationInfo.Deserialize(file);

                            if (config != null)
                            {
                                config.IsValid = config.IsAllTypesValid(doc, beamCache, globalDetails);
                                configs.Add(config);
                            }
                        }
                        catch 
                        {
                            
                        }
                    }
                }
               
                
                GC.Collect();

                

                return configs;
            }
            catch (Exception)
            {
                //ignore
            }

            return null;
        }

        private void FillRefreshOpeningRangeConfigurationsNonBearing(ConfigurationType ct)
        {
            var bearingType = BearingType.NonBearing;
            FillRefreshOpeningRangeConfigurations(ct, bearingType);
        }

        /// <summary>
        /// Gives each of a configuration's five range groups its matching list of selectable items,
        /// all with the same configuration data.
        /// </summary>
        private void Set(
            FrameConfigurationInfo framingConfig,
            List<GuidAndName> door,
            FrameConfigurationData confData,
            List<GuidAndName> systemOp,
            List<GuidAndName> window,
            List<GuidAndName> windowWindowJoins,
            List<GuidAndName> doorWindoJoins)
        {
            Set(framingConfig.DoorOpeningsRanges, door, confData);
            Set(framingConfig.SystemOpeningsRanges, systemOp, confData);
            Set(framingConfig.WindowOpeningsRanges, window, confData);
            Set(framingConfig.WindowWindowJoinRanges, windowWindowJoins, confData);
            Set(framingConfig.DoorWindowJoinRanges, doorWindoJoins, confData);

        }

        private void FillRefreshOpeningRangeConfigurationsBearing(ConfigurationType ct)
        {
            var bearingType = BearingType.Bearing;

            FillRefreshOpeningRangeConfigurations(ct, bearingType);
        }



        /// <summary>
        /// For each loaded configuration of type ct, queries the opening dimensioning
        /// configurations and the window-to-window and door-to-window join configurations for this
        /// bearing type and the current material. It turns them into GUID and name pairs and passes
        /// them to the configuration's range groups.
        /// </summary>
        private void FillRefreshOpeningRangeConfigurations(ConfigurationType ct, BearingType bearingType)
        {
            try
            {
                foreach (FrameConfigurationInfo framingConfig in Configs)
                {
                    if (framingConfig.DefaultCommonFramingSettings.ConfigType == ct)
                    {


                        // The two join queries share the configuration's GUID, name, type and
                        // bearing type and differ only in the join kind. The opening query reuses
                        // this first data object.
                        var confData = new FrameConfigurationData(
                            framingConfig.GUID, 
                            framingConfig.ConfigurationName, 
                            ct, bearingType, 
                            WallOpeningType.Window, 
                            OpeningOpeningJoinType.WindowToWindow);
                        
                        // The vertical studs block is read null-safely, so a configuration without
                        // vertical stud info passes null.
                        var wwconfigs = CobnfigurationFromToItem.GetAllDimensioningConfigsFull(
                            confData,
                            _filterByMateral,
                            beamCache,
                            framingConfig?.DefaultVerticalStudsInfo?.Block);

                        var windowWindoJoinConfigs = JoinedOpeningConfigRepository<JoinedOpeningConfig>.GetAllJoinConfigsFull(
                            confData,
                            _filterByMateral,
                            beamCache);


                        var confData2 = new FrameConfigurationData(
                            framingConfig.GUID,
                            framingConfig.ConfigurationName,
                            ct, bearingType,
                            WallOpeningType.Window,
                            OpeningOpeningJoinType.DoorToWindow);

                        var doorWindoJoinConfigs1 = JoinedOpeningConfigRepository<JoinedOpeningConfig>.GetAllJoinConfigsFull(
                            confData2,
                            _filterByMateral,
                            beamCache);





                        var windowWindowModels =
                            windowWindoJoinConfigs
                                .Select(x => new GuidAndName(x.GUID, x.ConfigurationName))
                                .ToList();

                        var doorWindoModels =
                            doorWindoJoinConfigs1
                                .Select(x => new GuidAndName(x.GUID, x.ConfigurationName))
                                .ToList();



                        var door = new List<GuidAndName>();
                        var window = new List<GuidAndName>();
                        var systemOp = new List<GuidAndName>();

                        // The opening results are split into three lists by opening type; items of
                        // any other opening type are dropped.
                        wwconfigs
                            .Where(x => x.OpeningType == WallOpeningType.Door)
                            .ToList()
                            .ForEach(
                                x => door.Add(new GuidAndName(x.GUID, x.ConfigurationName)));

                        wwconfigs
                            .Where(x => x.OpeningType == WallOpeningType.SystemOpening)
                            .ToList()
                            .ForEach(
                                x => systemOp.Add(new GuidAndName(x.GUID, x.ConfigurationName)));

                        wwconfigs
                            .Where(x => x.OpeningType == WallOpeningType.Window)
                            .ToList()
                            .ForEach(
                                x => window.Add(new GuidAndName(x.GUID, x.ConfigurationName)));



                        // AddNoneItem returns a new sorted list, so the result must be reassigned
                        // for the none entry and the ordering to take effect.
                        door = AddNoneItem(door);
                        window = AddNoneItem(window);
                        systemOp = AddNoneItem(systemOp);



                        // When no join configuration exists, a default one is created, persisted
                        // and added before the none item. The list holds only the none entry if
                        // that creation returns null.
                        if (!windowWindowModels.Any())
                        {
                            InitAndAddDefault(
                                bearingType,
                                framingConfig,
                                confData, 
                                windowWindowModels,
                                framingConfig.WindowWindowJoinRanges, 
                                _filterByMateral);
                        }

                        if (!doorWindoModels.Any())
                        {
                            InitAndAddDefault(
                                bearingType,
                                framingConfig,
                                confData2, 
                                doorWindoModels,
                                framingConfig.DoorWindowJoinRanges,
                                _filterByMateral);
                        }

                        windowWindowModels = AddNoneItem(windowWindowModels);
                        doorWindoModels = AddNoneItem(doorWindoModels);

                        Set(framingConfig, door, confData, systemOp, window, windowWindowModels, doorWindoModels);
                    }
                }
            }
            catch
            {
            }
        }

        /// <summary>
        /// Creates a default join configuration through InitAndPersistWhenEmpty, adds it to the
        /// caller's list in place, and selects it in the first range of the wall side given by
        /// bearingType. The owning configuration is persisted to the cached repository only when it
        /// is valid. First throws when that side has no ranges; the exception is dropped and the
        /// model stays in the list.
        /// </summary>
        private static void InitAndAddDefault(
            BearingType bearingType, 
            FrameConfigurationInfo framingConfig, 
            FrameConfigurationData confData, 
            List<GuidAndName> windowWindoJoinConfigsGuidAndName, 
            OpeningConfigurationRanges ranges, 
            StructuralMaterialType mt)
        {
            var defaultConfig = JoinedOpeningConfig.InitAndPersistWhenEmpty(framingConfig, confData, mt);

            if (defaultConfig != null)
            {
                var model = new GuidAndName(defaultConfig.GUID, defaultConfig.ConfigurationName);
                windowWindoJoinConfigsGuidAndName.Add(model);

                try
                {
                    if (bearingType == BearingType.Bearing)
                    {
                        ranges.BearingWalls.Ranges.First().ConfigurationGUID = model;
                    }
                    else
                    {
                        ranges.NonBearingWalls.Ranges.First().ConfigurationGUID = model;
                    }

                    if (framingConfig.IsValid)
                    {
                       WallPlusConfigRepository.GetCachedConfigurationsRepository(true).Persist(framingConfig);
                    }
                }
                catch
                {

                    //ignore
                }
            }
        }

        /// <summary>
        /// Appends the none entry to the given list, which changes the caller's list too, then
        /// returns a new list ordered by Name. The none entry therefore lands wherever its name
        /// sorts, not necessarily first.
        /// </summary>
        private static List<GuidAndName> AddNoneItem(List<GuidAndName> door)
        {
            door.Add(CobnfigurationFromToItem.GetNoneConfig());
            door = door.OrderBy(x => x.Name).ToList();
            return door;
        }

        /// <summary>
        /// Both wall sides get the configuration type, callbacks that rerun the fill for their
        /// bearing type, an action that closes the window hosting the save button, and the
        /// configuration data. Templates go only to the ranges of the side named by
        /// confData.BearingTypeOf, and both sides are refreshed at the end.
        /// </summary>
        private void Set(
            OpeningConfigurationRanges r,
            List<GuidAndName> t,
            FrameConfigurationData confData)
        {
            try
            {
                r.BearingWalls.CT = confData.CT;
                r.NonBearingWalls.CT = confData.CT;

                // These callbacks point back into this controller, so the range models can trigger
                // a refill of the bearing or non-bearing lists themselves.
                r.BearingWalls.RefreshhOpeningRangeConfigurations =
                    new WeakAction<ConfigurationType>(FillRefreshOpeningRangeConfigurationsBearing);

                r.NonBearingWalls.RefreshhOpeningRangeConfigurations =
                    new WeakAction<ConfigurationType>(FillRefreshOpeningRangeConfigurationsNonBearing);



                r.BearingWalls.CloseParentFormAction =
                    new WeakAction(() =>
                    {
                        // GetWindow returns null when the button is not hosted in a window, and
                        // then nothing is closed.
                        System.Windows.Window.GetWindow(_buttonSave)?.Close();
                    });

                r.NonBearingWalls.CloseParentFormAction =
                    new WeakAction(() =>
                    {
                        System.Windows.Window.GetWindow(_buttonSave)?.Close();
                    });


                r.BearingWalls.ConfData = confData;
                r.NonBearingWalls.ConfData = confData;


                if (confData.BearingTypeOf == BearingType.Bearing)
                {
                    foreach (CobnfigurationFromToItem item3 in r.BearingWalls.Ranges)
                    {
                        item3.SetAllTemplates(t);
                    }
                }
                else
                {
                    foreach (CobnfigurationFromToItem item3 in r.NonBearingWalls.Ranges)
                    {
                        item3.SetAllTemplates(t);
                    }
                }








                r.BearingWalls.Refresh();
                r.NonBearingWalls.Refresh();
            }
            catch
            {
                //ignore
            }
        }

        /// <summary>
        /// Returns an XML clone of the last selected configuration, retyped to the current filter
        /// type so the copy matches the type filter used to load the list. Returns null when no
        /// configuration was selected before.
        /// </summary>
        public FrameConfigurationInfo SaveAsClickedOnNoConfiguration()
        {
            FrameConfigurationInfo copy = null;

            if (_lastUsedConfiguration != null)
            {
                copy = _lastUsedConfiguration.CloneXML();
                copy.DefaultCommonFramingSettings.ConfigType = filterByConfigurationType;

            }

            return copy;
        }
    }


}
