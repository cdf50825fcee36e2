/*
 * Stores the settings for framing where two openings meet (trimmers, bottom trimmer and cripples)
 * as an XML-serialized object, with one file per configuration. GetPath builds the folder from
 * three things: the parent framing configuration's name, the join kind and the bearing type.
 * Persist writes this object into that folder under a name. IsAllOpeningTypesValid checks the
 * referenced framing types, collecting missing ones and logging them under this object's GUID.
 * ConvertFrom and InitAndPersistWhenEmpty build new instances: ConvertFrom from a single custom
 * trimmer, and InitAndPersistWhenEmpty as a predefined default written straight to disk.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Windows;
using System.Xml.Serialization;
using Ac.Mui;
using ZenveFen.CollectionExtensions;
using ZenveFen.CommonControls.Filtering.Implementations.Persistance;
using ZenveFen.ElementUtils.ReflectionUtils;
using ZenveFen.Repository.Common;
using ZenveFen.Repository.Configuration;
using ZenveFen.Repository.Configuration.Interfaces;
using ZenveFen.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig;
using ZenveFen.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.LayeredConfigs;
using ZenveFen.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.OpeningModel.JoinedOpening;
using ZenveFen.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.OpeningModel;
using ZenveFen.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.OpeningModel.Configurations;
using ZenveFen.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.OpeningModel.Configurations.LayeredTypes;
using ZenveFen.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.Util;
using ZenveFen.Revit.FramingExtensions4D.Classes.DataClasses.Opening.OpeningModel.Configurations;
using ZenveFen.Revit.FramingExtensions4D.Classes.Joins.CustomFramingJoins.Model;
using ZenveFen.Revit.FramingExtensions4D.Classes.Utils;
using ZenveFen.Revit.FramingExtensions4D.Classes.XmlConfigurations;
using ZenveFen.Revit.FramingExtensions4D.Forms.FramingMissingTypes;
using ZenveFen.Utilities.AppDomainUtils;
using Autodesk.Revit.DB.Structure;

namespace ZenveFen.Revit.FramingExtensions4D.Classes.DataClasses.Opening.OpeningModel
{ 
    public class JoinedOpeningConfig : IXmlConfigurationBaseWithConfigurationData<JoinedOpeningConfig>
    { 
        public bool IsPreassembled;
        public bool IsOpeningElementsPreassembled;
         

        public JoinedTrimmer Trimmer { get; set; } = new JoinedTrimmer();
        public JoinedBottomTrimmer BottomTrimmer { get; set; } = new JoinedBottomTrimmer();
        public JoinedCrippleSettings CrippleSettings { get; set; } = new JoinedCrippleSettings();

        /// <summary>
        /// Each new instance gets its own GUID. The public GUID setter lets XML deserialization
        /// restore the stored value, so a reloaded config keeps the identity used for repository
        /// lookups and log entries.
        /// </summary>
        private string _guid = Guid.NewGuid().ToString();

        public JoinedOpeningConfig()
        {
        }

        public string GUID
        {
            get { return _guid; }
            set { _guid = value; }
        }

        public string ConfigurationName { get; set; }

        public bool IsPedefinedConfig { get; set; }

        public void Persist(string name = "")
        {
        }

        /// <summary>
        /// Writes this object to &lt;GetPath folder&gt;/&lt;name&gt;.xml, or to
        /// &lt;ConfigurationName&gt;.xml when name is blank, overwriting any file already there. It
        /// returns a freshly deserialized copy only when getPerisitedItemBack is true. Otherwise,
        /// and on any exception, it returns null, so a null result does not by itself mean the
        /// write failed.
        /// </summary>
        public JoinedOpeningConfig Persist(FrameConfigurationData confData, string name = "", bool getPerisitedItemBack = false)
        {
            try
            {
                var path = GetPath(confData);


                if (!Directory.Exists(path))
                {
                    Directory.CreateDirectory(path);
                }

                string filePath;

                if (string.IsNullOrWhiteSpace(name))
                {
                    filePath = Path.Combine(path, ConfigurationName + ".xml");
                    ApplicationData.SerializeXmlWithPath(this, filePath);
                }
                else
                {
                    filePath = Path.Combine(path, name + ".xml");
                    ApplicationData.SerializeXmlWithPath(this, filePath);
                }

                if (getPerisitedItemBack)
                {
                    return ApplicationData.DeserializeXmlFromPath(typeof(JoinedOpeningConfig), filePath) as JoinedOpeningConfig;
                }
            }
            catch
            {
            }

            return null;
        }

        /// <summary>
        /// Runtime-only flag that is left out of the XML file.
        /// </summary>
        [XmlIgnore] 
        public bool IsValid { get; set; }

        /// <summary>
        /// Defaults to wood when neither the caller nor the loaded file sets a material.
        /// </summary>
        private StructuralMaterialType _meterialType = StructuralMaterialType.Wood;

        public StructuralMaterialType MeterialType
        {
            get { return _meterialType; }
            set { _meterialType = value; }
        }
        private OpeningOpeningJoinType _joinType;
        public OpeningOpeningJoinType JoinType
        {
            get
            {
                return _joinType;
            }

            set
            {
                _joinType = value;
            }
        }

        /// <summary>
        /// Overload that discards the list of missing types while leaving logging on.
        /// </summary>
        public bool IsAllOpeningTypesValid(StructuralMaterialType materialType, BeamTypesCahce beamCache, TypesFilter typeFilter)
        {
            var missingTypes = new List<SerializedTypeByDepth>();
            return IsAllOpeningTypesValid(materialType, beamCache, typeFilter, out missingTypes);
        }

        /// <summary>
        /// Returns false when a checked custom or bottom-block list fails or when the main trimmer
        /// type is missing. Each section has its own try, so a failing section leaves result as it
        /// was and the later sections still run. missingTypes is always a new list, filled from
        /// three sources: the main trimmer type, the left definitions of the four custom trimmers
        /// and the bottom block items.
        /// </summary>
        public bool IsAllOpeningTypesValid(StructuralMaterialType materialType, BeamTypesCahce beamCache, TypesFilter typeFilter, out List<SerializedTypeByDepth> missingTypes, bool log = true)
        {
            var result = true;
            missingTypes = new List<SerializedTypeByDepth>();
            try
            {
                try
                {
                    // Clears earlier missing-type entries for this GUID, so repeated checks of the
                    // same config replace their log entries instead of piling them up.
                    FramingMissingTypesErrorLoger.LogItems.RemoveAll(x => x.FramingUid == GUID);
                }
                catch
                {
                }
                var tc = new TypesChecker(typeFilter);

                tc.IsAllLayeredTypesValid(Trimmer.Left.Types, beamCache, materialType);
                tc.IsAllLayeredTypesValid(Trimmer.Center.Types, beamCache, materialType);
                tc.IsAllLayeredTypesValid(Trimmer.Right.Types, beamCache, materialType);
                tc.IsAllLayeredTypesValid(Trimmer.CenterRotated.Types, beamCache, materialType);
                try 
                { 
                    // A null anywhere along the BottomTrimmer chain throws here and is caught,
                    // which leaves result unchanged.
                    result &= tc.IsAllLayeredTypesValid(BottomTrimmer.DoublePositionJoin.Block.Definition.Items, beamCache, materialType); 
                } 
                catch 
                {
                }
                try
                {
                    var range = false;
                    result &= tc.IsAllLayeredTypesValid(Trimmer.LeftCustom, beamCache, materialType, range);
                    result &= tc.IsAllLayeredTypesValid(Trimmer.RightCustom, beamCache, materialType, range);
                    result &= tc.IsAllLayeredTypesValid(Trimmer.CenterCustom, beamCache, materialType, range);
                    result &= tc.IsAllLayeredTypesValid(Trimmer.CenterCustomRotated, beamCache, materialType, range);
                }
                catch
                {
                }

                try
                {
                    // The main trimmer type goes through the checker as a one-item list. Its
                    // FoundInCurrentProject flag then decides the outcome, and a missing type is
                    // both reported and logged.
                    tc.IsAllLayeredTypesValid(new List<SerializedTypeByDepth>() { Trimmer.MainTrimmerType }, beamCache, materialType);
                    if (!Trimmer.MainTrimmerType.FoundInCurrentProject)
                    {
                        result = false;
                        missingTypes.Add(Trimmer.MainTrimmerType);
                        if (log)
                            Log(Trimmer.MainTrimmerType);
                    }
                }
                catch 
                {
                }

                var list = new List<CustomTrimmerType>() { Trimmer.LeftCustom, Trimmer.RightCustom, Trimmer.CenterCustom, Trimmer.CenterCustomRotated };

                // Missing left-side definitions of the custom trimmers are reported and logged
                // here but do not change result. Each trimmer has its own try, so one failure does
                // not skip the others.
                foreach (var custom in list)
                {
                    try
                    {
                        if (custom?.CustomTypeLeft?.Definition?.Items != null)
                        {
                            foreach (var item in custom.CustomTypeLeft.Definition.Items)
                            {
                                if (item.TypeDefinition != null && !item.TypeDefinition.FoundInCurrentProject)
                                {
                                    missingTypes.Add(item.TypeDefinition);
                                    if (log)
                                        Log(item.TypeDefinition);
                                }
                            }
                        }

                    }
                    catch 
                    {
                    }
                }
                try
                {
                    // The null-conditional chain yields null when any link is missing, and foreach
                    // over null throws. The catch turns that case into no bottom-block entries.
                    foreach (var item in BottomTrimmer?.DoublePositionJoin?.Block?.Definition?.Items)
                    {
                        if (item.TypeDefinition != null && !item.TypeDefinition.FoundInCurrentProject)
                        {
                            missingTypes.Add(item.TypeDefinition);
                            if (log)
                                Log(item.TypeDefinition);
                        }
                    }
                }
                catch
                {
                }

            }
            catch 
            {
            }

            return result;
        }
        /// <summary>
        /// Builds the message "'Family: Type' not found in current project." from the localized
        /// suffix and records it under this config's GUID. Null input and logging errors are
        /// ignored.
        /// </summary>
        public void Log(SerializedType commonTypeInfo)
        {
            try
            {
                if (commonTypeInfo != null)
                {
                    var msg = "'" + commonTypeInfo.TypeFamilyName + ": " + commonTypeInfo.TypeName + "' " + Localization.GetString("warningNotFoundInCurrentProject", "not found in current project.");
                    FramingMissingTypesErrorLoger.Log(commonTypeInfo, this.GUID, msg);
                }
            }
            catch 
            {
            }
        }
          
        /// <summary>
        /// Uses the name of the repository entry whose GUID matches confData.ConfigurationGUID. If
        /// the GUID is blank, or no entry matches (First throws and the exception is caught),
        /// confData.ConfigurationName is used instead.
        /// </summary>
        public static string GetPath(FrameConfigurationData confData, bool createDirectoryIfNotExists = true)
        {
            var confName = confData.ConfigurationName;
            try
            {
                if (!String.IsNullOrWhiteSpace(confData.ConfigurationGUID))
                {
                    confName = WallPlusConfigRepository.GetConfigurationsRepository().Configurations.First(x => x.Item.GUID == confData.ConfigurationGUID).Item.ConfigurationName;
                }
            }
            catch
            {
            }
            
            return GetPath(confName, confData, createDirectoryIfNotExists);

        }
        
        /// <summary>
        /// Builds &lt;framing configurations root&gt;/&lt;configurationName&gt;/&lt;join
        /// folder&gt;/&lt;bearing folder&gt;. For example, a DoorToWindow join on non-bearing walls
        /// of config A gives root/A/DoorWindowJoins/Non-bearing Walls. Every join type other than
        /// DoorToWindow, Invalid included, goes to WindowWindowJoins, and every bearing type except
        /// NonBearing goes to Bearing Walls.
        /// </summary>
        private static string GetPath(string configurationName, FrameConfigurationData confData, bool createDirectoryIfNotExists = true)
        {

            var path = Path.Combine(ConfigurationRepositoryPathUtils.GetPathToFramingConfigurations() , configurationName);


            var bearingType = "Bearing Walls";
            if (confData.BearingTypeOf == BearingType.NonBearing)
            {
                bearingType = "Non-bearing Walls";
            }

            if (confData.OpeningToOpeningJoinType == OpeningOpeningJoinType.DoorToWindow)
            {
                path = Path.Combine(path, "DoorWindowJoins");
            }
            else
            {
                path = Path.Combine(path, "WindowWindowJoins");
            }
             

            var pathWithBearingType = Path.Combine(path, bearingType);
            // Directory.CreateDirectory also creates any missing parent folders, so one call
            // builds the whole chain. With createDirectoryIfNotExists false, the path is returned
            // even if it does not exist.
            if (!Directory.Exists(pathWithBearingType))
            {
                if (createDirectoryIfNotExists)
                    Directory.CreateDirectory(pathWithBearingType);
            }

 


            return pathWithBearingType;
        }

        /// <summary>
        /// Builds a fresh config with a new GUID whose custom trimmers come from one
        /// CustomTrimmerType, and whose CrippleSettings are shared by reference with orgConfig.
        /// Afterwards the side named by left holds an XML clone with NulifyBeamCount applied, and
        /// the other side holds the full layout. For left true, RightCustom is the passed instance
        /// itself. For left false, LeftCustom is a clone whose left definition was copied from its
        /// right one.
        /// </summary>
        internal static JoinedOpeningConfig ConvertFrom(CustomTrimmerType customTrimmerType, JoinedOpeningConfig orgConfig, bool left)
        {
            var jc = new JoinedOpeningConfig();
            try
            {
                jc.Trimmer = new JoinedTrimmer();
                
                jc.Trimmer.LeftCustom = customTrimmerType;
                jc.Trimmer.RightCustom = customTrimmerType;
                jc.CrippleSettings = orgConfig.CrippleSettings;
                if ( !left)
                {
                    try
                    {
                        var cloned = ObjectCopier.CloneXML(customTrimmerType);
                        cloned.CustomTypeLeft  = cloned.CustomTypeRight;  // make sure that jc.Trimmer.LeftCustom.CustomTypeLeft is not null
                        jc.Trimmer.LeftCustom = cloned;
                        jc.Trimmer.RightCustom = cloned;
                    }
                    catch 
                    {
                    }
                }
                // Runs after the swap above, so for left false it replaces only RightCustom, with
                // a new clone of the original rather than the swapped one.
                try
                {
                    if (left)
                    {
                        jc.Trimmer.LeftCustom = ObjectCopier.CloneXML(customTrimmerType);
                        jc.Trimmer.LeftCustom.NulifyBeamCount();
                    }
                    else
                    {
                        jc.Trimmer.RightCustom = ObjectCopier.CloneXML(customTrimmerType);
                        jc.Trimmer.RightCustom.NulifyBeamCount();
                    }
                }
                catch 
                {
                }
                
            }
            catch 
            {
            }

            return jc;

        }

        /// <summary>
        /// Creates the predefined default config for confData's join kind and bearing type, then
        /// writes it to disk. Each existing layered trimmer and bottom trimmer entry is reset to
        /// zero studs and pointed at the framing config's default vertical stud type. Returns the
        /// new config, or null if building it throws. A failed write is swallowed inside Persist
        /// and does not change the return value.
        /// </summary>
        internal static JoinedOpeningConfig InitAndPersistWhenEmpty(FrameConfigurationInfo framingConfig, FrameConfigurationData confData, StructuralMaterialType mt)
        {
            try
            {
                var join = new JoinedOpeningConfig();
                join.JoinType = confData.OpeningToOpeningJoinType;
                join.MeterialType = mt;
                join.IsPedefinedConfig = true;
                // Gives CONF_PREFIX_SHORT_<join caption> <bearing caption> Framing, for example
                // CONF_PREFIX_SHORT_Window - Window Join <bearing caption> Framing for a
                // window-window join. Persist then uses this name as the file name.
                join.ConfigurationName = GLOBAL_PARAMETERS.CONF_PREFIX_SHORT + "_" + OpeningOpeningJoinTypeUtils.GetCaption(confData.OpeningToOpeningJoinType) + " " + ZenveFen.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.BearingTypeUtilities.GetCaption(confData.BearingTypeOf) + " Framing";

                // Applied only to entries already in each list, so a list that starts empty stays
                // empty.
                Action<SerializedTypeByDepthAndCount> init = x =>
                {
                    x.StudCount = 0;
                    x.StudCountRight = 0;
                    x.TypeFamilyName = framingConfig.DefaultVerticalStudsInfo.TypeFamilyName;
                    x.TypeName = framingConfig.DefaultVerticalStudsInfo.TypeName;
                    x.TypeUID = framingConfig.DefaultVerticalStudsInfo.TypeUID;
                    x.IsDepthDefinedByExternalSources = framingConfig.DefaultVerticalStudsInfo.UseCoreData;
                };

                join.Trimmer.Left.Types.ForEach(init);
                join.Trimmer.Center.Types.ForEach(init);
                join.Trimmer.Right.Types.ForEach(init);
                join.Trimmer.CenterRotated.Types.ForEach(init);
                join.Trimmer.LeftCustom = new CustomTrimmerType();
                join.BottomTrimmer.LeftLayeredTypes.Types.ForEach(init); 
                join.BottomTrimmer.RightLayeredTypes.Types.ForEach(init); 


                join.Persist(confData);

                return join;
            }
            catch 
            {
            }

            return null;
        }
    }

    public static class OpeningOpeningJoinTypeUtils
    {
        /// <summary>
        /// Maps a join kind to the caption used in generated configuration names. DoorToWindow
        /// reads "Window - Door Join", and any other value besides WindowToWindow, Invalid
        /// included, gives an empty string.
        /// </summary>
        public static string GetCaption(OpeningOpeningJoinType enu)
        {

            if (enu == OpeningOpeningJoinType.WindowToWindow)
                return "Window - Window Join";

            if (enu == OpeningOpeningJoinType.DoorToWindow)
                return "Window - Door Join";

            return "";
        }

        public static bool IsValidOpeningJoinType(OpeningOpeningJoinType enu)
        {
            return enu != OpeningOpeningJoinType.Invalid;
        }
    }
}
