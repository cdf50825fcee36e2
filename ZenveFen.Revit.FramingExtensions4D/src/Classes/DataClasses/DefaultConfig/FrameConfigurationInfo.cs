/*
 * Holds a named framing configuration that is saved to and loaded from an XML file, and checks
 * whether the framing types it refers to exist in the current Revit project. Persist, DeleteFile
 * and Deserialize find the file either in a configs folder under the application data folder or,
 * when the static USE_LIBRARY switch is set, in the repository path. After loading,
 * ReInitMaterialClass copies one material class to the bracing, nogging and stud settings.
 * IsAllTypesValid first searches cut-opening and bracing types for every structural material, then
 * fills stud and plate types, and ends in IsAllTypesFixed, either directly or through
 * FindAllAssignAllTypes. IsAllTypesFixed records each missing type in
 * FramingMissingTypesErrorLoger under this configuration's GUID before it reports whether anything
 * is missing. Most failures are caught and turned into null, false or no action.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Xml.Serialization;
using ZenveFen.Revit.FramingExtensions4D.Classes.Utils;
using ZenveFen.Revit.FramingExtensions4D.Classes.XmlConfigurations;
using ZenveFen.Revit.FramingExtensions4D.FramingJoins;
using ZenveFen.Revit.FramingExtensions4D.FramingJoins.JoinTypes;
using ZenveFen.Repository.Configuration;
using ZenveFen.Repository.Configuration.Interfaces;
using Autodesk.Revit.DB.Structure;
using ZenveFen.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.ViewModel.Noggings;
using ZenveFen.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.OpeningModel.Configurations.LayeredTypes;
using ZenveFen.Revit.FramingExtensions4D.Forms.FramingMissingTypes;
using ZenveFen.Utilities.AppDomainUtils;
using ZenveFen.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.Util;
using ZenveFen.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.LayeredConfigs;
using ZenveFen.Revit.FramingExtensions4D.Classes.Joins.CustomFramingJoins.Model;
using Ac.Mui;

namespace ZenveFen.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig
{
    /// <summary>
    /// The XmlInclude attribute registers DefaultFrameInfo with XmlSerializer as a type it may meet
    /// while serializing this class.
    /// </summary>
    [XmlInclude(typeof(DefaultFrameInfo))]
    public class FrameConfigurationInfo : DefaultFrameInfo, IXmlConfigurationBase, IXmlConfiguration, IConfiguration, IXmlConfigurationValid, IXmlConfigurationWithPersistance<FrameConfigurationInfo>
    {
        /// <summary>
        /// Used as-is as the file name when a path is built, so the extension is part of the value;
        /// it keeps this default until a constructor or setter replaces it.
        /// </summary>
        private string _configurationFileName = "XXX.xml";
        private string _configurationName = "";
        /// <summary>
        /// A new GUID is made for each instance, but on load the public GUID setter replaces it
        /// with the stored one, so a configuration keeps its identity across save and load.
        /// IsAllTypesFixed and both Log overloads use it to tie missing-type entries to this
        /// configuration.
        /// </summary>
        private string _GUID = Guid.NewGuid().ToString();
        private bool _isPedefinedConfig;
        private bool _isValid = false;

        public string GUID
        {
            get => _GUID;
            set => _GUID = value;
        }

        /// <summary>
        /// Not written to the XML file, so a loaded configuration starts with false until this is
        /// set.
        /// </summary>
        [XmlIgnore]
        public bool IsValid
        {
            get => _isValid;
            set => _isValid = value;
        }

        public bool IsPedefinedConfig
        {
            get => _isPedefinedConfig;
            set => _isPedefinedConfig = value;
        }

        public string ConfigurationName
        {
            get => _configurationName;
            set => _configurationName = value;
        }

        public string ConfigurationFileName
        {
            get => _configurationFileName;
            set => _configurationFileName = value;
        }

        /// <summary>
        /// Static, so XmlSerializer does not store it and it applies to every instance at once.
        /// When true, Persist and DeleteFile use the repository path instead of the configs folder
        /// under the application data folder.
        /// </summary>
        public static bool USE_LIBRARY = true;


        /// <summary>
        /// XmlSerializer needs a public parameterless constructor to create instances in
        /// Deserialize.
        /// </summary>
        public FrameConfigurationInfo()
        {
        }

        /// <summary>
        /// Derives the file name from the display name, for example "Wall A" gives "Wall A.xml"; no
        /// characters are checked or replaced.
        /// </summary>
        public FrameConfigurationInfo(string configurationName)
        {
            _configurationName = configurationName;
            _configurationFileName = configurationName + ".xml";
        }

        /// <summary>
        /// With no name, saves under the current ConfigurationFileName. With a name, first renames
        /// the configuration and its file to name + ".xml". The placeholder name "Select
        /// Configuration" is never written to disk. An error is shown to the user and not thrown
        /// to the caller.
        /// </summary>
        public void Persist(string configurationName = "")
        {
            try
            {
                // A null, empty or whitespace name means save under the current file name without
                // renaming.
                if (string.IsNullOrWhiteSpace(configurationName))
                {
                    // The configs folder path is worked out first and then replaced when
                    // USE_LIBRARY is set, so the repository path wins.
                    string cfgDirAftVer6 = ApplicationData.GetFolderNameInFolder(@"configs", ApplicationData.GetApplicationDataAndToolFolder(), ApplicationData.FileExistsAction.Create);
                    string fullFileNameAftVer6 = Path.Combine(cfgDirAftVer6, ConfigurationFileName);

                    if (USE_LIBRARY)
                    {
                        cfgDirAftVer6 = WallPlusConfigRepository.GetConfigurationsRepositoryPath();
                        fullFileNameAftVer6 = Path.Combine(cfgDirAftVer6, ConfigurationFileName);
                    }

                    // In this branch the file name is checked, not the configuration name, so the
                    // placeholder is compared with its .xml suffix.
                    if (ConfigurationFileName != "Select Configuration.xml")
                        ApplicationData.SerializeXmlWithPath(this, fullFileNameAftVer6);
                }
                else if (configurationName != "Select Configuration")
                {
                    // The rename happens before the path is built, so the new file name is used.
                    // An older file under the previous name is left as it is, and if the save then
                    // fails the object still keeps the new names.
                    ConfigurationName = configurationName;
                    ConfigurationFileName = configurationName + ".xml";

                    string cfgDirAftVer6 = ApplicationData.GetFolderNameInFolder(@"configs", ApplicationData.GetApplicationDataAndToolFolder(), ApplicationData.FileExistsAction.Create);
                    string fullFileNameAftVer6 = Path.Combine(cfgDirAftVer6, ConfigurationFileName);

                    if (USE_LIBRARY)
                    {
                        cfgDirAftVer6 = WallPlusConfigRepository.GetConfigurationsRepositoryPath();
                        fullFileNameAftVer6 = Path.Combine(cfgDirAftVer6, ConfigurationFileName);
                    }

                    ApplicationData.SerializeXmlWithPath(this, fullFileNameAftVer6);
                }
            }
            catch (Exception ex)
            {
                // Errors are shown to the user in a message box with an error icon rather than
                // rethrown, so callers cannot tell whether the save worked.
                ZenveFen.Revit.Extentions.Utilities.MessageBoxUtilities.ShowMessage(ex.Message, System.Windows.Forms.MessageBoxIcon.Error);
            }
        }

        public void DeleteFile()
        {
            try
            {
                // Builds the path directly from the application data folder and a configs
                // subfolder, without the GetFolderNameInFolder call that Persist makes.
                string appDir = ApplicationData.GetApplicationDataAndToolFolder();
                string fullFileNameAftVer6 = Path.Combine(appDir, "configs", ConfigurationFileName);
                if (USE_LIBRARY)
                {
                    appDir = WallPlusConfigRepository.GetConfigurationsRepositoryPath();
                    fullFileNameAftVer6 = Path.Combine(appDir, ConfigurationFileName);
                }

                // Any exception thrown while building the path or deleting is swallowed without a
                // message, unlike in Persist.
                ApplicationData.DeleteFileByFullPath(fullFileNameAftVer6);
            }
            catch
            {
            }
        }


        /// <summary>
        /// Returns null when reading fails or when the file holds something that is not a
        /// FrameConfigurationInfo, so callers must check the result for null.
        /// </summary>
        public static FrameConfigurationInfo Deserialize(string fullFileName)
        {
            try
            {
                FrameConfigurationInfo frameConfigurationInfo =
                    ApplicationData.DeserializeXmlFromPath(typeof(FrameConfigurationInfo), fullFileName) as FrameConfigurationInfo;
                // Material classes are aligned only for a loaded object; this check keeps
                // ReInitMaterialClass from being called with null.
                if (frameConfigurationInfo != null)
                    ReInitMaterialClass(frameConfigurationInfo);
                return frameConfigurationInfo;
            }
            catch
            {
            }

            return null;
        }

        /// <summary>
        /// Copies the MaterialClass of DefaultCommonFramingSettings onto bracing, corner bracing,
        /// the bracing group, the four nogging lists and the vertical studs, so they share one
        /// value; a common value of 3 leaves each of them at 3. If any step throws, the remaining
        /// assignments are skipped silently while the earlier ones stay applied.
        /// </summary>
        public static void ReInitMaterialClass(FrameConfigurationInfo c)
        {
            try
            {
                int mc = c.DefaultCommonFramingSettings.MaterialClass;
                c.DefaultBracingInfo.MaterialClass = mc;
                c.DefaultCornerBracingInfo.MaterialClass = mc;
                c.DefaultBracingGroupSettings.MaterialClass = mc;
                c.GetStandardNoggingsInfos().ForEach(x => x.MaterialClass = mc);
                c.GetVerticalNoggingsInfos().ForEach(x => x.MaterialClass = mc);
                c.GetVerticalFreeNoggingsInfos().ForEach(x => x.MaterialClass = mc);
                c.GetCutOpeningNoggingsInfos().ForEach(x => x.MaterialClass = mc);
                c.DefaultVerticalStudsInfo.MaterialClass = mc;
            }
            catch
            {
            }
        }

        /// <summary>
        /// Returns true when every checked type is matched in the project. Both flags come from the
        /// common settings. A set flag pushes one found family symbol into every stud or plate
        /// slot, while a cleared flag lets those slots be searched again for each material below.
        /// An exception anywhere gives false.
        /// </summary>
        public bool IsAllTypesValid(Autodesk.Revit.DB.Document doc, BeamTypesCahce beamCache, BeamTypesCahce beamCacheFacebased)
        {
            try
            {
                bool useStudType = DefaultCommonFramingSettings.UseForAllFramingElementsStud;
                bool usePlateType = DefaultCommonFramingSettings.UseForAllFramingElementsPlate;

                var typeChecker = new TypesChecker(DefaultWallFrame.Filter);

                // Undefined is the first material FindAndSetFamilySymbol tries before it falls
                // back to the other enum values.
                StructuralMaterialType smt = StructuralMaterialType.Undefined;

                // Cut-opening and bracing types are searched once for each structural material, in
                // enum order, before studs and plates are handled.
                foreach (StructuralMaterialType structuralMaterialType in
                         (StructuralMaterialType[])Enum.GetValues(typeof(StructuralMaterialType)))
                {
                    FindAndSetCutOpeningAndBracingTypes(beamCache, beamCacheFacebased, structuralMaterialType);
                }

                if (useStudType)
                {
                    // When no symbol is found for any material, the stud slots below are left
                    // unchanged.
                    var foundStudFs = FindAndSetFamilySymbol(beamCache, typeChecker, smt, DefaultCommonFramingSettings);
                    if (foundStudFs != null)
                    {
                        CheckTypeUtils.SetType(DefaultCommonFramingSettings, foundStudFs);
                        CheckTypeUtils.SetType(DefaultVerticalStudsInfo, foundStudFs);
                        CheckTypeUtils.SetType(DefaultVerticalStudsInfo.Block, foundStudFs);

                        // Every end-join connection config of the default wall frame is also given
                        // the stud symbol.
                        foreach (var rotatableConnectionBase in DefaultWallFrame.GetAllFrameEndJoinsConnectionConfigs())
                        {
                            CheckTypeUtils.SetTypeConnection(rotatableConnectionBase, foundStudFs);
                        }

                        CheckTypeUtils.SetType(RidgeSettings?.SteppedTopPlateRidge?.Block, foundStudFs);
                        CheckTypeUtils.SetType(RidgeSettings?.SimpleTopPlateRidge?.Block, foundStudFs);
                        CheckTypeUtils.SetType(RidgeSettings?.CrippleTopPlateRidge?.Block, foundStudFs);

                        CheckTypeUtils.SetType(RidgeSettings?.SteppedBottomPlateRidge?.Block, foundStudFs);
                        CheckTypeUtils.SetType(RidgeSettings?.SimpleBottomPlateRidge?.Block, foundStudFs);
                        CheckTypeUtils.SetType(RidgeSettings?.CrippledBottomPlateRidge?.Block, foundStudFs);
                        CheckTypeUtils.SetType(RidgeSettings?.MiddleStudRidge?.Block, foundStudFs);

                        // After their blocks have received the stud symbol, the ridge settings
                        // also go through the checker with the Undefined material.
                        typeChecker.FindAndSetType(RidgeSettings, beamCache, smt);
                        VerticalNoggingsConfiguration?.Noggings?.ForEach(ns => { CheckTypeUtils.SetType(ns?.Block?.Block, foundStudFs); });

                        VerticalFreeNoggingsConfiguration?.Noggings?.ForEach(ns => { CheckTypeUtils.SetType(ns?.Block?.Block, foundStudFs); });
                    }
                }

                if (usePlateType)
                {
                    // Plates are searched with the HorizontalPlatesTypeInfo of the common settings
                    // as the target, apart from the stud search.
                    var foundPlateFs = FindAndSetFamilySymbol(beamCache, typeChecker, smt, DefaultCommonFramingSettings.HorizontalPlatesTypeInfo);
                    if (foundPlateFs != null)
                    {
                        CheckTypeUtils.SetType(DefaultCommonFramingSettings.HorizontalPlatesTypeInfo, foundPlateFs);
                        CheckTypeUtils.SetType(BottomPlateSettings.Block, foundPlateFs);
                        CheckTypeUtils.SetType(SlopedBottomPlateSettings.Block, foundPlateFs);
                        CheckTypeUtils.SetType(BottomPadSettings.Block, foundPlateFs);
                        CheckTypeUtils.SetType(SlopedBottomPadSettings.Block, foundPlateFs);

                        CheckTypeUtils.SetType(TopCoverSettings.Block, foundPlateFs);
                        CheckTypeUtils.SetType(SlopedTopCoverSettings.Block, foundPlateFs);

                        CheckTypeUtils.SetType(TopPlateSettings.Block, foundPlateFs);
                        CheckTypeUtils.SetType(SlopedTopPlateSettings.Block, foundPlateFs);

                        NoggingsConfiguration?.Noggings?.ForEach(ns => { CheckTypeUtils.SetType(ns?.Block?.Block, foundPlateFs); });


                    }
                }

                // With both shared types in use, no per-material pass is run and the result comes
                // straight from IsAllTypesFixed.
                if (useStudType && usePlateType)
                {
                    return IsAllTypesFixed();
                }

                // Only the groups not covered by a shared type are searched: vertical is true when
                // studs are not shared, horizontal when plates are not. For example, with studs
                // shared and plates not, only the plate, pad, cover and horizontal nogging slots
                // are searched. Precast concrete is tried first, then Steel, Other and Undefined
                // in that order, and the first pass that leaves all types fixed returns true.
                bool found = FindAllAssignAllTypes(beamCache, StructuralMaterialType.PrecastConcrete, !useStudType, !usePlateType);
                if (!found)
                {
                    if (FindAllAssignAllTypes(beamCache, StructuralMaterialType.Steel, !useStudType, !usePlateType))
                        return true;
                    if (FindAllAssignAllTypes(beamCache, StructuralMaterialType.Other, !useStudType, !usePlateType))
                        return true;
                    if (FindAllAssignAllTypes(beamCache, StructuralMaterialType.Undefined, !useStudType, !usePlateType))
                        return true;
                }
                else
                {
                    return found;
                }
            }
            catch
            {
            }

            // Reached when every material pass fails or an exception is caught.
            return false;
        }

        /// <summary>
        /// Tries the given material first. When nothing matches, it walks all
        /// StructuralMaterialType values in enum order and keeps the first non-null symbol; null
        /// means no material matched.
        /// </summary>
        private Autodesk.Revit.DB.FamilySymbol FindAndSetFamilySymbol(BeamTypesCahce beamCache,
            TypesChecker typeChecker, StructuralMaterialType materialType, CommonTypeInfoBase commonTypeInfo)
        {
            var ret = typeChecker.FindAndSetType(beamCache, materialType, commonTypeInfo);
            if (ret == null)
            {
                foreach (StructuralMaterialType structuralMaterialType in (StructuralMaterialType[])Enum.GetValues(typeof(StructuralMaterialType)))
                {
                    ret = typeChecker.FindAndSetType(beamCache, structuralMaterialType, commonTypeInfo);
                    if (ret != null)
                        break;
                }
            }
            return ret;
        }

        /// <summary>
        /// Searches the default cut-opening settings, each cut-opening nogging block and the three
        /// bracing settings for one material, using a fresh checker built from the wall frame
        /// filter.
        /// </summary>
        private void FindAndSetCutOpeningAndBracingTypes(BeamTypesCahce beamCache, BeamTypesCahce beamCacheFacebased,
            StructuralMaterialType materialType)
        {
            var typeChecker = new TypesChecker(DefaultWallFrame.Filter);

            typeChecker.FindAndSetType(beamCache, materialType, DefaultCutOpeningsInfo);
            CutOpeningsConfiguration?.Noggings?.ForEach(ns =>
            {
                typeChecker.FindAndSetType(ns?.Block?.Block, beamCache, materialType);
            });

            typeChecker.FindAndSetType(beamCache, materialType, DefaultBracingInfo);
            typeChecker.FindAndSetType(beamCache, materialType, DefaultCornerBracingInfo);
            typeChecker.FindAndSetType(beamCache, materialType, DefaultBracingGroupSettings);
            // An exception on HorizontalType is dropped here, so IsAllTypesValid goes on to the
            // next material instead of ending in its own catch with false.
            try
            {
                typeChecker.FindAndSetType(beamCache, materialType, DefaultBracingGroupSettings.HorizontalType);
            }
            catch
            {

            }
        }

        /// <summary>
        /// Runs one search pass for a single material over the horizontal group, the vertical group
        /// or both, then returns IsAllTypesFixed, which checks every slot whichever groups were
        /// searched. An exception outside the inner try blocks gives false.
        /// </summary>
        private bool FindAllAssignAllTypes(BeamTypesCahce beamCache, StructuralMaterialType materialType, bool vertical = true, bool horizontal = true)
        {
            TypesChecker typeChecker;

            try
            {
                typeChecker = new TypesChecker(DefaultWallFrame.Filter);
                if (horizontal)
                {
                    // A failure on the horizontal plates type is ignored, so the plate, pad, cover
                    // and nogging blocks are still searched.
                    try
                    {
                        typeChecker.FindAndSetType(beamCache, materialType, DefaultCommonFramingSettings.HorizontalPlatesTypeInfo);
                    }
                    catch
                    {
                    }

                    typeChecker.FindAndSetType(BottomPlateSettings.Block, beamCache, materialType);
                    typeChecker.FindAndSetType(SlopedBottomPlateSettings.Block, beamCache, materialType);
                    typeChecker.FindAndSetType(BottomPadSettings.Block, beamCache, materialType);
                    typeChecker.FindAndSetType(SlopedBottomPadSettings.Block, beamCache, materialType);
                    typeChecker.FindAndSetType(TopPlateSettings.Block, beamCache, materialType);
                    typeChecker.FindAndSetType(SlopedTopPlateSettings.Block, beamCache, materialType);
                    typeChecker.FindAndSetType(TopCoverSettings.Block, beamCache, materialType);
                    typeChecker.FindAndSetType(SlopedTopCoverSettings.Block, beamCache, materialType);


                    //set types
                    NoggingsConfiguration?.Noggings?.ForEach(ns =>
                    {
                        typeChecker.FindAndSetType(ns?.Block?.Block, beamCache, materialType);
                    });
                }

                if (vertical)
                {
                    // Besides studs, the vertical group covers cut-opening noggings, end-join
                    // connections, ridges and all bracing settings.
                    typeChecker.FindAndSetType(beamCache, materialType, DefaultCommonFramingSettings);
                    VerticalNoggingsConfiguration?.Noggings?.ForEach(ns =>
                    {
                        typeChecker.FindAndSetType(ns?.Block?.Block, beamCache, materialType);
                    });

                    VerticalFreeNoggingsConfiguration?.Noggings?.ForEach(ns =>
                    {
                        typeChecker.FindAndSetType(ns?.Block?.Block, beamCache, materialType);
                    });

                    CutOpeningsConfiguration?.Noggings?.ForEach(ns =>
                    {
                        typeChecker.FindAndSetType(ns?.Block?.Block, beamCache, materialType);
                    });

                    typeChecker.FindAndSetType(beamCache, materialType, DefaultVerticalStudsInfo);
                    typeChecker.FindAndSetType(DefaultVerticalStudsInfo.Block, beamCache, materialType);
                    foreach (var connection in DefaultWallFrame.GetAllFrameEndJoinsConnectionConfigs())
                    {
                        typeChecker.FindAndSetType(this, connection, beamCache, materialType);
                    }

                    typeChecker.FindAndSetType(RidgeSettings, beamCache, materialType);

                    // In this pass the bracing searches use the overload with false as the last
                    // argument, unlike the calls in FindAndSetCutOpeningAndBracingTypes.
                    typeChecker.FindAndSetType(beamCache, materialType, DefaultBracingInfo, false);
                    typeChecker.FindAndSetType(beamCache, materialType, DefaultCornerBracingInfo, false);
                    // A failure on HorizontalType is dropped, so the bracing group search on the
                    // next line still runs.
                    try
                    {
                        typeChecker.FindAndSetType(beamCache, materialType, DefaultBracingGroupSettings.HorizontalType,
                            false);
                    }
                    catch
                    {

                    }
                    typeChecker.FindAndSetType(beamCache, materialType, DefaultBracingGroupSettings, false);
                }

                // The result covers every slot, so slots filled in earlier passes or by the shared
                // stud and plate symbols also count toward it.
                return IsAllTypesFixed();
            }
            catch
            {
            }

            return false;
        }

        /// <summary>
        /// Collects every type reference that framing needs and logs each missing one, then checks
        /// them all again and returns false at the first missing type. Logging and checking are
        /// separate passes so that all missing types get logged, not only the first.
        /// </summary>
        private bool IsAllTypesFixed()
        {
            // The five common type settings whose IsTypeFoundInCurrentProject flag takes part in
            // the result.
            var lcti = new List<CommonTypeInfoBase>()
            {
                DefaultCommonFramingSettings,
                DefaultCommonFramingSettings.HorizontalPlatesTypeInfo,
                DefaultBracingInfo,
                DefaultCornerBracingInfo,
                DefaultBracingGroupSettings
            };

            var list = new List<WallJoinType>()
            {
                WallJoinType.L,
                WallJoinType.LI,
                WallJoinType.V,
                WallJoinType.VFE,
                WallJoinType.VFI,
                WallJoinType.VI,
                WallJoinType.F,
                WallJoinType.FTS,
                WallJoinType.FLI,
                WallJoinType.FLE,
                WallJoinType.FE,
                WallJoinType.FS,
                WallJoinType.FTI,
            };

            // For floors and roofs only the F and FTS end joins are checked, and the T join is
            // skipped further down.
            if (GLOBAL_STATE.IsFloorRoof())
            {
                list = new List<WallJoinType>()
                {
                    WallJoinType.F,
                    WallJoinType.FTS,
                 };
            }

            var connsConfig = new List<RotatableConnectionBase>();

            foreach (var wallJoinType in list)
            {
                // A join is checked only when a connection config exists for it and its end type
                // is a custom join; other joins add no types.
                var config = EndFrameSegment.PickConnectionConfigFromDefaultConfiguration(this.DefaultWallFrame, wallJoinType);
                if (config != null && this.DefaultWallFrame.GetFrameEndType(wallJoinType).IsCustomJoin())
                {
                    connsConfig.Add(config);
                }
            }

            if (!GLOBAL_STATE.IsFloorRoof())
            {
                if (DefaultWallFrame.TJoinType.IsCustomJoin())
                {
                    connsConfig.Add(DefaultWallFrame.TConnectionConfig);
                }
            }

            // Holds custom connection blocks whose item types must all be found: ridge blocks and
            // the vertical stud block when present, blocks from the three nogging configurations,
            // and the eight plate, pad and cover blocks. Cut-opening noggings are not collected,
            // so they do not affect the result.
            var typesFs = new List<CustomConnectionBase>();

            if (RidgeSettings?.SteppedTopPlateRidge?.Block != null)
                typesFs.Add(RidgeSettings.SteppedTopPlateRidge.Block);
            if (RidgeSettings?.SimpleTopPlateRidge?.Block != null)
                typesFs.Add(RidgeSettings.SimpleTopPlateRidge.Block);
            if (RidgeSettings?.CrippleTopPlateRidge?.Block != null)
                typesFs.Add(RidgeSettings.CrippleTopPlateRidge.Block);

            if (RidgeSettings?.SteppedBottomPlateRidge?.Block != null)
                typesFs.Add(RidgeSettings.SteppedBottomPlateRidge.Block);
            if (RidgeSettings?.SimpleBottomPlateRidge?.Block != null)
                typesFs.Add(RidgeSettings.SimpleBottomPlateRidge.Block);
            if (RidgeSettings?.CrippledBottomPlateRidge?.Block != null)
                typesFs.Add(RidgeSettings.CrippledBottomPlateRidge.Block);
            if (RidgeSettings?.MiddleStudRidge?.Block != null)
                typesFs.Add(RidgeSettings.MiddleStudRidge.Block);


            if (DefaultVerticalStudsInfo.Block != null)
                typesFs.Add(DefaultVerticalStudsInfo.Block);
            // If a nogging configuration or its list is null, nothing is added for it.
            typesFs.AddRange(NoggingsConfiguration?.Noggings?.Where(x => x.Block?.Block != null)
                .Select(x => x.Block.Block) ?? Enumerable.Empty<CustomConnectionBase>());
            typesFs.AddRange(VerticalNoggingsConfiguration?.Noggings?.Where(x => x.Block?.Block != null)
                .Select(x => x.Block.Block) ?? Enumerable.Empty<CustomConnectionBase>());
            typesFs.AddRange(VerticalFreeNoggingsConfiguration?.Noggings?.Where(x => x.Block?.Block != null)
                .Select(x => x.Block.Block) ?? Enumerable.Empty<CustomConnectionBase>());

            // These blocks are added without a null check; the loops below pass over a null entry
            // through the null-conditional test on Definition.
            typesFs.Add(BottomPlateSettings.Block);
            typesFs.Add(SlopedBottomPlateSettings.Block);
            typesFs.Add(BottomPadSettings.Block);
            typesFs.Add(SlopedBottomPadSettings.Block);
            typesFs.Add(TopPlateSettings.Block);
            typesFs.Add(SlopedTopPlateSettings.Block);
            typesFs.Add(TopCoverSettings.Block);
            typesFs.Add(SlopedTopCoverSettings.Block);

            try
            {
                // Earlier entries for this configuration are removed first, so the log lists only
                // what is missing after this check; errors while clearing are ignored.
                FramingMissingTypesErrorLoger.LogItems.RemoveAll(x => x.FramingUid == GUID);
            }
            catch
            {

            }

            foreach (CommonTypeInfoBase commonTypeInfo in lcti)
            {
                if (!commonTypeInfo.IsTypeFoundInCurrentProject)
                    Log(commonTypeInfo);
            }


            // A join item without a TypeDefinition is neither logged nor counted as missing, here
            // or in the checking pass.
            foreach (RotatableConnectionBase connsConfigs in connsConfig)
            {
                if (connsConfigs?.CustomConnection?.Definition?.Items != null)
                    foreach (CustomJoinItemWithType customJoinItemWithType in connsConfigs.CustomConnection.Definition.Items)
                    {
                        if (customJoinItemWithType.TypeDefinition != null)
                            if (!customJoinItemWithType.TypeDefinition.FoundInCurrentProject)
                                Log(customJoinItemWithType.TypeDefinition);
                    }
            }

            foreach (CustomConnectionBase customConnectionBase in typesFs)
            {
                if (customConnectionBase?.Definition?.Items != null)
                    foreach (CustomJoinItemWithType joItem in customConnectionBase.Definition.Items)
                    {
                        if (joItem.TypeDefinition != null)
                            if (!joItem.TypeDefinition.FoundInCurrentProject)
                                Log(joItem.TypeDefinition);
                    }
            }

            // In this pass a null common setting is passed over rather than counted as missing.
            foreach (CommonTypeInfoBase commonTypeInfoBase in lcti)
            {
                if (commonTypeInfoBase != null)
                    if (!commonTypeInfoBase.IsTypeFoundInCurrentProject)
                        return false;
            }


            foreach (var connsConfigs in connsConfig)
            {
                if (connsConfigs?.CustomConnection?.Definition?.Items != null)
                    foreach (CustomJoinItemWithType joItem in connsConfigs.CustomConnection.Definition.Items)
                    {
                        if (joItem.TypeDefinition != null)
                            if (!joItem.TypeDefinition.FoundInCurrentProject)
                                return false;
                    }
            }

            foreach (CustomConnectionBase customConnectionBase in typesFs)
            {
                if (customConnectionBase?.Definition?.Items != null)
                    foreach (CustomJoinItemWithType joItem in customConnectionBase.Definition.Items)
                    {
                        if (joItem.TypeDefinition != null)
                            if (!joItem.TypeDefinition.FoundInCurrentProject)
                                return false;
                    }
            }

            // Reached only when every collected type was found. A configuration with no custom
            // joins and no block items is therefore true as long as the five common settings are
            // found.
            return true;
        }

        /// <summary>
        /// Builds a message that names the family and type and adds the localized not-found text,
        /// with an English fallback. It passes the message to FramingMissingTypesErrorLoger
        /// together with this configuration's GUID, which is the key IsAllTypesFixed uses to clear
        /// old entries. A null argument and any exception are ignored.
        /// </summary>
        public void Log(CommonTypeInfoBase commonTypeInfo)
        {
            try
            {
                if (commonTypeInfo != null)
                {
                    string log = $"'{commonTypeInfo.TypeFamilyName}: {commonTypeInfo.TypeName}' {Localization.GetString("warningNotFoundInCurrentProject", "not found in current project.")}";
                    FramingMissingTypesErrorLoger.Log(commonTypeInfo, this.GUID, log);
                }
            }
            catch
            {
            }
        }

        /// <summary>
        /// Builds the same message as the overload above, here for a join item's type definition;
        /// this call passes one more argument, an empty string, to the logger.
        /// </summary>
        public void Log(SerializedTypeByDepth commonTypeInfo)
        {
            try
            {
                if (commonTypeInfo != null)
                {
                    string log = $"'{commonTypeInfo.TypeFamilyName}: {commonTypeInfo.TypeName}' {Localization.GetString("warningNotFoundInCurrentProject", "not found in current project.")}";
                    FramingMissingTypesErrorLoger.Log(commonTypeInfo, this.GUID, log,"");
                }
            }
            catch
            {
            }
        }
    }
}
