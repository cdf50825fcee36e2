/*
 * Turns the layers of a framing host into FrameLayerData entries. Each entry pairs a layer with
 * the framing configuration to use for it, or carries a PreFrameValidationError saying why none
 * applies. Preprocess reads the layer info of the host's type, chooses the layers to frame and
 * passes each one to GetFrameLayerData. That method weighs the layer's own configuration against a
 * "Framing Configuration" parameter on the host, and may ask the user to choose one through
 * PromptToPick, which caches picks per layer type for the life of the provider.
 * CopyFilesFromLibraryService fills local configuration folders from an installed library:
 * configuration sets go only into destinations that are missing or hold no files, workshop files
 * only where the target file is missing, and errors are swallowed.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Ac.ProgressBar;
using Tallenex.Revit.Framing4D.UI.ViewModels.FrameHostTypes;
using ZenveFen.Common.Model;
using ZenveFen.CompoundStructureExtensions.Classes;
using Autodesk.Revit.DB;
using ZenveFen.ElementUtils;
using Ac.Mui;
using ZenveFen.Repository.Common;
using ZenveFen.Revit.FramingExtensions4D.Classes.Configuration.ConfigurationFilters;
using ZenveFen.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig;
using ZenveFen.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.Config;
using ZenveFen.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.Util;
using ZenveFen.Revit.FramingExtensions4D.Classes.Framing.Host;
using ZenveFen.Revit.FramingExtensions4D.Classes.Roof.HipValley.Mark;
using ZenveFen.Revit.FramingExtensions4D.Classes.WorkShop;
using ZenveFen.Revit.FramingExtensions4D.Classes.XmlConfigurations;
using ZenveFen.Revit.FramingExtensions4D.Classes.Roof.HipValley;
using System.IO;
using ZenveFen.Revit.Extentions.Utilities;
using ZenveFen.Revit.FramingExtensions4D.Frame.Layers;
using ZenveFen.Utilities;

namespace ZenveFen.Revit.FramingExtensions4D.Classes.Framing.FramingServices {

    /// <summary>
    /// One instance serves one document and repository, and its _cache carries earlier picks
    /// forward. Create a fresh provider when earlier picks must not carry over.
    /// </summary>
    public class FramingConfigurationProvider {
        private readonly Document _doc;
        private readonly WallPlusConfigRepository _configRepository;
        /// <summary>
        /// Passed with GLOBAL_SETTINGS.GlobalBeamsCache to IsAllTypesValid before any configuration
        /// is handed on in a FrameLayerData.
        /// </summary>
        private readonly BeamTypesCahce _globalDetails;

        /// <summary>
        /// Filled only by successful PromptToPick calls, at most one entry per FrameLayerType, and
        /// never cleared.
        /// </summary>
        private Dictionary<FrameLayerType, FrameConfigurationInfo> _cache = new Dictionary<FrameLayerType, FrameConfigurationInfo>();

        public FramingConfigurationProvider(Document doc, WallPlusConfigRepository configRepository, BeamTypesCahce globalDetails) {
            _doc = doc;
            _configRepository = configRepository;
            _globalDetails = globalDetails;
        }

        /// <summary>
        /// When no layer matches the requested types, a single entry with NoLayerTypeInWallType and
        /// no layer or configuration stands for the whole host. Otherwise, layers for which
        /// GetFrameLayerData returns null are dropped, so the list can then be empty.
        /// </summary>
        public List<FrameLayerData> Preprocess(FramingHost frameHost, WallPlusConfigRepository configRepository, params FrameLayerType[] frameLayerTypes) {
            List<FrameLayerData> layerDatas = new List<FrameLayerData>();
            HostObjAttributes hostAttributes = HostObjectUtilities.GetHostObjectType(frameHost.ParentHost);
            // Falls back to building the info directly from the host type when the lightweight
            // linked version is null.
            HostObjectAttrbutesAndLayerInfo hostObjectAttrbutesAndLayerInfo = HostObjectAttrbutesAndLayerInfo.GetHostObjectLinkInfoUpdatedLightweightVersion(hostAttributes) ?? new HostObjectAttrbutesAndLayerInfo(hostAttributes);
            var layersToFrame = GetLayersToFrame(frameHost, frameLayerTypes, hostObjectAttrbutesAndLayerInfo);
            if (layersToFrame.Any()) {
                foreach (var layerToFrame in layersToFrame) {
                    var data = GetFrameLayerData(layerToFrame, frameHost, hostAttributes, frameLayerTypes);
                    if (data != null) {
                        layerDatas.Add(data);
                    }
                }
            } else {
                layerDatas.Add(new FrameLayerData(frameHost, null, null, PreFrameValidationError.NoLayerTypeInWallType, null, frameLayerTypes, ""));
            }

            return layerDatas;
        }

        /// <summary>
        /// Returns view-model entries for the layers to be framed. A wall host contributes every
        /// matching layer of each requested type; a part contributes only its own layer.
        /// </summary>
        private List<HostObjectLayerConfigVM> GetLayersToFrame(FramingHost selectedWall, FrameLayerType[] frameLayerTypes, HostObjectAttrbutesAndLayerInfo selectedWallConfig) {
            List<HostObjectLayerConfigVM> layersToFrame = new List<HostObjectLayerConfigVM>();

            // if host is wall or stacked wall
            if (selectedWall.DirectFrameHost is HostObject) {
                foreach (FrameLayerType layer in frameLayerTypes){
                    // Sheathing is never collected for a wall host here, even when it is
                    // requested.
                    if (layer != FrameLayerType.Sheathing) {
                        layersToFrame.AddRange(selectedWallConfig.FindInConfig(layer));
                    }
                }
            } else {
                // if host is a part
                var partLayer = FramingPartUtils.GetPartLayer(selectedWall);

                if (partLayer != null) {
                    layersToFrame.Add(selectedWallConfig.FindInConfig(_doc, partLayer));
                }
            }

            return layersToFrame;
        }

        /// <summary>
        /// Resolves one layer to a FrameLayerData, or to null when the layer should be skipped
        /// without any message. The configuration comes, in priority order, from the host
        /// parameter, from the layer's own assignment, or from a user pick when the layer is
        /// linked.
        /// </summary>
        public FrameLayerData GetFrameLayerData(HostObjectLayerConfigVM layerConfig, FramingHost frameHost, HostObjAttributes hostObjectType, FrameLayerType[] frameLayerTypes) {
           
            var configNotFound = false;

            var framingConfigName = layerConfig.ConfigurationName;
            // The parameter is read from the instance or its type, and comes back as an empty
            // string rather than null when absent.
            var frameConfigurationName_FromParameter = frameHost.DirectFrameHost
                .GetParameterValueInstaceOrTypeAsStringNotNullable("Framing Configuration");

            // The parameter only counts as an override for layers that are not linked; linked
            // layers ignore it here.
            if (!string.IsNullOrWhiteSpace(frameConfigurationName_FromParameter)
                && layerConfig.ConfigurationLinkWithLayer == LayerConfigurationLinking.Linking_NoLink) {

                // On a wall or stacked wall the parameter overrides only the Frame layer. For any
                // other layer it is cleared, so that layer's own configuration is used.
                if (frameHost.DirectFrameHost is HostObject
                    && layerConfig.FramingLayerType != FrameLayerType.Frame) {
                    frameConfigurationName_FromParameter = "";
                } else {
                    var configuration =
                        _configRepository.GetConfiguration(frameConfigurationName_FromParameter);

                    if (configuration != null) {
                        // Naming the same configuration the layer already uses is not an override.
                        // Clearing it makes the result carry an empty parameter name.
                        if (frameConfigurationName_FromParameter == framingConfigName) {
                            frameConfigurationName_FromParameter = "";
                        }
                    }
                    else {
                        // configNotFound sends the flow to the outer else-if below, so the layer's
                        // own configuration is never consulted for this host.
                        configNotFound = true;
                    }
                }
            }

            // The combined flag is false only for a sheathing or paneling layer whose
            // configuration name is "-- None --". For example, a Frame layer gives true, while a
            // sheathing layer set to "-- None --" gives false. Layers with a false flag get no
            // error entries and end as null.
            var isSheathing1 = !layerConfig.FramingLayerType.IsSheathing() && !layerConfig.FramingLayerType.IsPaneling();

            // Check if sheathing configuration is not "-- None --"
            var isSheathing2 = (layerConfig.FramingLayerType.IsSheathing() || layerConfig.FramingLayerType.IsPaneling()) && layerConfig.ConfigurationName != "-- None --";

            var isSheathing = isSheathing1 || isSheathing2;

            // A blank layer configuration name, or a parameter naming a missing configuration,
            // skips to the error-reporting branch at the end.
            if (!string.IsNullOrWhiteSpace(framingConfigName) && ! configNotFound) {
                // Framing must be enabled for the kind of host at hand: CreateWall for walls and
                // stacked walls, FramePart for parts.
                if (layerConfig.CreateWall && frameHost.DirectFrameHost is HostObject
                    || (layerConfig.FramePart && frameHost.DirectFrameHost is Part)) {

                    // visibility
                    if (!FrameConfigurationsFilterVm.Get().Model.IsVisible(layerConfig.FramingLayerType))
                        return null;

                    // Stays Valid unless one of the lookups below fails.
                    var fle = PreFrameValidationError.Valid;

                    FrameConfigurationInfo layerFramingConfig;

                    // Reached with a non-blank parameter only for the Frame layer of a wall or for
                    // a part. A linked layer can also get here, because the earlier check skipped
                    // it, so this lookup may still fail.
                    if (!string.IsNullOrWhiteSpace(frameConfigurationName_FromParameter)) {
                        layerFramingConfig = _configRepository.GetConfiguration(frameConfigurationName_FromParameter);

                        if (layerFramingConfig == null) {
                            fle = PreFrameValidationError.ConfigurationNameFromParameterIsInvalid;
                        }
                    } else if (layerConfig.ConfigurationLinkWithLayer == LayerConfigurationLinking.Linking_NoLink) {
                        layerFramingConfig = _configRepository.GetConfiguration(layerConfig);
                        
                        if (layerFramingConfig == null) {
                            fle = PreFrameValidationError.LayerHasNoConfigurationAssigned;
                           
                            // A GUID that is set and not "-1" shows that a configuration was
                            // assigned but has since left the repository.
                            if (!string.IsNullOrWhiteSpace(layerConfig.ConfigurationGUID) && layerConfig.ConfigurationGUID != "-1") {
                                fle = PreFrameValidationError.ConfigurationNoLongerExists;
                            }
                        }
                        
                    } else {
                        // For a linked layer the user picks a configuration; cancelling or an
                        // error drops the layer by returning null.
                        layerFramingConfig = PromptToPick(layerConfig);

                        if (layerFramingConfig == null)
                            return null;
                    }
                    // If a configuration was found but the layer is absent from the host type, no
                    // branch below matches and the method returns null.
                    var l1 = layerConfig.FindInType(hostObjectType);
                    if (layerFramingConfig != null) {
                        if (l1 != null)
                        {
                            layerFramingConfig.IsAllTypesValid(_doc, GLOBAL_SETTINGS.GlobalBeamsCache, _globalDetails);
                            return new FrameLayerData(frameHost, l1, layerFramingConfig, fle, layerConfig, frameLayerTypes, frameConfigurationName_FromParameter);
                        }
                    }
                    else if (isSheathing) {

                        // A missing material replaces the missing-configuration error. The entry
                        // still carries l1, with a null configuration and an empty parameter name.
                        if (layerConfig?.TmpLayerInfo?.Layer?.MaterialId == ElementId.InvalidElementId) {
                            fle = PreFrameValidationError.LayerHasNoMaterialAssigned;
                        }


                        //Empty configuration
                        return new FrameLayerData(frameHost, 
                        l1, 
                        layerFramingConfig,
                        fle, layerConfig, frameLayerTypes, "");
                    }
                } else {
                    // With framing disabled, an entry is produced only when the isSheathing flag
                    // holds; otherwise the layer falls through to null.
                    if (!layerConfig.CreateWall && frameHost.DirectFrameHost is HostObject && isSheathing) {
                        return new FrameLayerData(frameHost, null,
                            null,
                            PreFrameValidationError.LayerFramingIsDisabled, layerConfig, frameLayerTypes, "");
                    }
                    if (!layerConfig.FramePart && frameHost.DirectFrameHost is Part && isSheathing) {
                        return new FrameLayerData(frameHost, null,
                            null,
                            PreFrameValidationError.LayerFramingIsDisabled, layerConfig, frameLayerTypes, "");
                    }
                }
            } else if (isSheathing) {

                // Checks run in this order: missing material, then the invalid parameter, then no
                // configuration at all. A layer without material therefore reports that error even
                // when the parameter is also invalid.
                if (layerConfig?.TmpLayerInfo?.Layer?.MaterialId == ElementId.InvalidElementId) {
                    return new FrameLayerData(frameHost, null,
                        null,
                        PreFrameValidationError.LayerHasNoMaterialAssigned, layerConfig, frameLayerTypes, "");
                }
                if (configNotFound) {
                    // The unresolved parameter name is kept in the entry so the error can refer to
                    // it.
                    return new FrameLayerData(frameHost, null,
                        null,
                        PreFrameValidationError.ConfigurationNameFromParameterIsInvalid, layerConfig, frameLayerTypes, frameConfigurationName_FromParameter);
                }
                return new FrameLayerData(frameHost, null,
                    null,
                    PreFrameValidationError.LayerHasNoConfigurationAssigned, layerConfig, frameLayerTypes, "");
            }
            // Null means the layer is left out of Preprocess results without any validation
            // message.
            return null;
        }

        /// <summary>
        /// Asks the user for a configuration, which may come from the cache, and builds a Valid
        /// entry with it. A null layerConfig, a cancelled dialog, or a failure in the second
        /// GetFrameLayerData overload all give null.
        /// </summary>
        public FrameLayerData PromptToSelect(HostObjectLayerConfigVM layerConfig, FramingHost frameHost, FrameLayerType[] frameLayerTypes) {
            FrameConfigurationInfo frameConfigurationInfo = layerConfig == null ? null : PromptToPick(layerConfig);
            if (frameConfigurationInfo == null)
            {
                return null;
            }

            return GetFrameLayerData(layerConfig, frameHost, frameConfigurationInfo, frameLayerTypes);
        }

        /// <summary>
        /// Always marks the entry Valid with an empty parameter name. The layer is looked up in the
        /// type of ParentHost, and any exception, or a layer missing from that type, gives null.
        /// </summary>
        public FrameLayerData GetFrameLayerData(HostObjectLayerConfigVM layerConfig, FramingHost frameHost, FrameConfigurationInfo layerFramingConfig, FrameLayerType[] frameLayerTypes) {
         
            try {
                var layer = layerConfig.FindInType(HostObjectUtilities.GetHostObjectType(frameHost.ParentHost));

                if (layer != null) {
                    layerFramingConfig.IsAllTypesValid(_doc, GLOBAL_SETTINGS.GlobalBeamsCache, _globalDetails);

                    return new FrameLayerData(frameHost, layer,
                        layerFramingConfig, PreFrameValidationError.Valid, layerConfig, frameLayerTypes, "");
                }

            } catch {
            }


            return null;
        }

        /// <summary>
        /// Returns the configuration already cached for this layer type without showing the dialog.
        /// Otherwise it offers only configurations whose ConfigType maps from the layer type, and
        /// returns the chosen one, or null on cancel or error.
        /// </summary>
        public FrameConfigurationInfo PromptToPick(HostObjectLayerConfigVM currentLayerConfig) {
            try {
                if (_cache.ContainsKey(currentLayerConfig.FramingLayerType))
                {
                    return _cache[currentLayerConfig.FramingLayerType];
                }

                var allowedFrameConfigurationType = ConfigurationTypeToFrameLayerTypeMapper.MapTo(currentLayerConfig.FramingLayerType);

                var selectItemVm = new SelectItemVm {
                    Items = (from x in _configRepository.Configurations
                        where x.Item.DefaultCommonFramingSettings.ConfigType == allowedFrameConfigurationType 
                        select new DisplayModel(x.Item.GUID, x.Item.ConfigurationName)).ToList()
                };

                // Matches against all configurations, not just the offered ones, so the
                // preselected id may belong to a configuration missing from Items.
                if (_configRepository.Configurations.Any(config => config.Item.GUID == currentLayerConfig.ConfigurationGUID)) {
                    selectItemVm.SelectedId = currentLayerConfig.ConfigurationGUID;
                }

                var w = new SelectValueWithCombobox {
                    Title = Localization.GetString("buttonSelect"),
                    DataContext = selectItemVm,
                    Width = 300.0
                };
                // The progress bar is hidden while the modal dialog is open, and shown again only
                // if it was visible beforehand.
                var isPogressBarShownAtTheBeginning = false;

                if (Progress.IsShown) {
                    isPogressBarShownAtTheBeginning = true;
                    Progress.Hide(false);
                }

                var dialogResult = w.ShowDialog();
                // A null dialog result, as when the window is closed, counts as cancel.
                var flag = dialogResult.HasValue && dialogResult.Value;

                if (isPogressBarShownAtTheBeginning) {
                    Progress.Show(false);
                }

                if (flag) {
                    // Null when the dialog closes with no item selected, or with an id that
                    // matches no configuration.
                    var result = (from x in _configRepository.Configurations
                        where x.Item.GUID == selectItemVm.SelectedId
                        select x.Item).FirstOrDefault();

                    // Only successful picks are cached, so a cancelled pick prompts again on the
                    // next call for that layer type.
                    if (result != null && ! _cache.ContainsKey(currentLayerConfig.FramingLayerType)) {
                        _cache.Add(currentLayerConfig.FramingLayerType, result);
                    }

                    return result;
                }
            } catch
            {
            }
            return null;
        }

    }

    public static class CopyFilesFromLibraryService {

        /// <summary>
        /// Copies only when the repository folder does not exist yet. An existing folder, even an
        /// empty one, is left untouched, unlike the other set copiers, which check whether the
        /// folder holds any files.
        /// </summary>
        public static void CopyFramingConfigurationFiles(string libraryPath) {

            try {
                var configPath = Path.Combine(libraryPath, "configs");

                if (InputOutputUtilities.DirectoryExists(configPath)) {
                    // GetFiles lists only the top level of the folder, so XML files in subfolders
                    // are not picked up here. Those are reached through CopyOpeningConfigs.
                    var toCopy = Directory.GetFiles(configPath, "*.xml").ToList();


                    var dest = WallPlusConfigRepository.GetConfigurationsRepositoryPath();

                    if (!Directory.Exists(dest)) {
                        Directory.CreateDirectory(dest);

                        CopyFramingConfigurationFiles(dest, configPath, toCopy);


                    }

                }
            } catch
            {
            }
        }

        public static void CopyWorkshopConfigurations(string installedLibraryLocation) {

            try {
                // A name listed twice is copied once, because the second pass finds the target
                // file already present.
                var fileNames = new List<string> {
                    "AssemblyViewsConfig.xml",
                    "FramingFrontConfig.xml",
                    "MaterialTakeOffTemplate.xml",
                    "PartListTemplate.xml",
                    "SheetingFrontConfig.xml",
                    "SheetingTopConfig.xml",
                    "SheetTemplate.xml",
                    "TagTemplate.xml",
                    "ScheduleTemplate.xml",
                    "FramingFrontConfig.xml",
                    "SheetingFrontConfig.xml",
                    "SheetingTopConfig.xml"
                };


                // Uses the imperial library by default, and switches to the library for the
                // current display unit when configurations are kept separate per unit.
                var libLocation = LibraryUtilities.GetLibraryLocation(DisplayUnit.IMPERIAL, installedLibraryLocation, false);

                if (AssemblyViewConfig.ASSEMBLY_VIEW_CONFIGS_SPARATE_FOR_METRIC_IMPERIAL) {
                    libLocation = LibraryUtilities.GetLibraryLocation(GLOBAL_PARAMETERS.DUT, installedLibraryLocation, false);
                }

                CopyAssemblyViewConfigs(fileNames, libLocation);
            } catch
            {
            }
        }

        /// <summary>
        /// Copies each named file into the application data tool folder only when it is not already
        /// there. Existing local files are kept, and a missing source file is skipped.
        /// </summary>
        static void CopyAssemblyViewConfigs(List<string> fileNames, string libLocation) {
            try {
                foreach (var fileName in fileNames) {
                    var toFile = Path.Combine(AppDomainUtils.ApplicationData.GetApplicationDataAndToolFolder(), fileName);

                    // Per-unit configurations go into a CONF_PREFIX subfolder of the tool folder.
                    if (AssemblyViewConfig.ASSEMBLY_VIEW_CONFIGS_SPARATE_FOR_METRIC_IMPERIAL) {
                        toFile = Path.Combine(AppDomainUtils.ApplicationData.GetApplicationDataAndToolFolder(),
                            GLOBAL_PARAMETERS.CONF_PREFIX, fileName);
                    }

                    
                    var path = Path.GetDirectoryName(toFile);

                    if (!Directory.Exists(path)) {
                        Directory.CreateDirectory(path);
                    }

                    if (!File.Exists(toFile)) {
                        var fromFile = Path.Combine(libLocation, fileName);

                        // Each file has its own try, so one failing copy does not stop the rest.
                        try {
                            if (InputOutputUtilities.FileExists(fromFile)) {
                                File.Copy(fromFile, toFile, true);
                            }
                        } catch {
                        }
                    }
                }
            } catch
            {
            }
        }

        public static void CopySheathingConfigurationFiles(string libraryPath) {

            try {
                var configPath = Path.Combine(libraryPath, "Sheathing Configurations");

                if (Directory.Exists(configPath)) {
                    var toCopy = Directory.GetFiles(configPath, "*.xml").ToList();


                    var dest = GLOBAL_PARAMETERS.GetSplitSheathingPartsConfigPath();

                    if (!Directory.Exists(dest)) {
                        Directory.CreateDirectory(dest);
                    }

                    // Directory.GetFiles counts only top-level files, so a destination that holds
                    // nothing but subfolders still counts as empty and is filled.
                    if (!Directory.GetFiles(dest).Any()) {
                        CopyFramingConfigurationFiles(dest, configPath, toCopy);
                    }

                }
            } catch
            {
            }
        }

        public static void CopyPanelingConfigurationFiles(string libraryPath) {

            try {
                var configPath = Path.Combine(libraryPath, "Part Configurations");

                if (Directory.Exists(configPath)) {
                    var toCopy = Directory.GetFiles(configPath, "*.xml").ToList();


                    var dest = GLOBAL_PARAMETERS.GetSplitPartsConfigPath();

                    if (!Directory.Exists(dest)) {
                        Directory.CreateDirectory(dest);
                    }

                    if (!Directory.GetFiles(dest).Any()) {
                        CopyFramingConfigurationFiles(dest, configPath, toCopy);
                    }

                }
            } catch {
            }
        }

        public static void CopyHipValleyConfigurationFiles(string libraryPath) {

            try {
                var configPath = Path.Combine(libraryPath, "HipValley Configurations");

                if (Directory.Exists(configPath)) {
                    var toCopy = Directory.GetFiles(configPath, "*.xml").ToList();


                    var dest = HipValleyConfigRepository.GetPathToConfigs();

                    if (!Directory.Exists(dest)) {
                        Directory.CreateDirectory(dest);
                    }

                    if (!Directory.GetFiles(dest).Any()) {

                        CopyFramingConfigurationFiles(dest, configPath, toCopy);
                    }

                }
            } catch
            {
            }
        }
        

        public static void CopyHipValleyMarkConfigurationFiles(string metricLibraryPath) {

            try {
                var configPath = Path.Combine(metricLibraryPath, "HipValley Marks");


                if (Directory.Exists(configPath)) {
                    var toCopy = Directory.GetFiles(configPath, "*.xml").ToList();


                    var dest = HipValleyMarkRepository.GetPathToConfigs();

                    if (!Directory.Exists(dest)) {
                        Directory.CreateDirectory(dest);
                    }

                    if (!Directory.GetFiles(dest).Any()) {
                        CopyFramingConfigurationFiles(dest, configPath, toCopy);
                    }

                }
            } catch
            {
            }
        }

        /// <summary>
        /// Entries in toCopy come from Directory.GetFiles and already include the source folder.
        /// Path.Combine returns such an entry unchanged when it is rooted.
        /// </summary>
        static void CopyFramingConfigurationFiles(string dest, string ll, List<string> toCopy) {
            foreach (var filename in toCopy) {
                var toFile = Path.Combine(dest, Path.GetFileName(filename));
                var fromFile = Path.Combine(ll, filename);

                // Opening configurations are synced whenever the source file exists, even when the
                // configuration file itself was already present and is not copied.
                if (!File.Exists(toFile)) {

                    if (File.Exists(fromFile)) {
                        File.Copy(fromFile, toFile, true);

                        CopyOpeningConfigs(dest, ll, Path.GetFileNameWithoutExtension(filename));
                    }
                } else {
                    if (File.Exists(fromFile)) {
                        CopyOpeningConfigs(dest, ll, Path.GetFileNameWithoutExtension(filename));
                    }
                }
            }
        }

        /// <summary>
        /// Copies the XML files of a folder named after the configuration file, so "Wall.xml" maps
        /// the folder ll/Wall onto dest/Wall.
        /// </summary>
        private static void CopyOpeningConfigs(string dest, string ll, string framingConfigNameWithoutExtension) {


            try {
                var openingConfigDir = Path.Combine(ll, framingConfigNameWithoutExtension);
                if (Directory.Exists(openingConfigDir)) {

                    var openingConfigDirDest = Path.Combine(dest, framingConfigNameWithoutExtension);

                    if (! Directory.Exists(openingConfigDirDest)) {
                        Directory.CreateDirectory(openingConfigDirDest);
                    }

                    InputOutputUtilities.CopyDirectoryAndSubDirectories(openingConfigDir, openingConfigDirDest, false, "*.xml");
                }
            } catch
            {

            }


        }

    }


}
