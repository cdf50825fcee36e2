/*
 * Stores one saved opening-frame configuration as an XML file and checks that the framing types it
 * refers to exist in the current project. Files sit under the framing-configurations folder, in a
 * subfolder named after the parent configuration and then in "Bearing Walls" or "Non-bearing
 * Walls". The file name is the opening configuration name plus ".xml". Persist writes through
 * GetFullPath and can read the file back. Get reads a file and falls back to an empty, flagged
 * instance when that fails. IsAllOpeningTypesValid runs a TypesChecker over the single member
 * types and the custom connections, collects types missing from the project and logs them under
 * this configuration's GUID.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using System.Xml.Serialization;
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.Structure;
using ZenveFen.Repository.Configuration;
using ZenveFen.Repository.Configuration.Interfaces;
using ZenveFen.Revit.FramingExtensions4D.Classes.XmlConfigurations;
using ZenveFen.Repository.Common;
using ZenveFen.Utilities.AppDomainUtils;
using ZenveFen.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.LayeredConfigs;
using ZenveFen.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.Util;
using ZenveFen.CommonControls.Filtering.Implementations.Persistance;
using ZenveFen.Revit.FramingExtensions4D.Classes.Utils;
using ZenveFen.Revit.FramingExtensions4D.Forms.FramingMissingTypes;
using ZenveFen.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.Config;

namespace ZenveFen.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.OpeningModel.Configurations

{
    /// <summary>
    /// Frame info supporting multiple custom type definitions for each framing group
    /// </summary>
     
    public class FrameInfoOpeningConfig : DefaultOpeningFrameInfoBase, IXmlConfigurationBaseWithConfigurationData<FrameInfoOpeningConfig>
    {
        /// <summary>
        /// Not written to the XML file, so it only holds a value set at runtime after loading.
        /// </summary>
        [XmlIgnore]
        public ConfigurationType CT;

    


      
        /// <summary>
        /// Runtime-only result; XmlIgnore keeps it out of the saved file, so a loaded configuration
        /// starts with false.
        /// </summary>
        [XmlIgnore]
        public bool IsValid
        { get; set; }



        /// <summary>
        /// Serialized with the configuration; GetPath chooses its folder from the bearing type in
        /// FrameConfigurationData, not from this property.
        /// </summary>
        public BearingType FrameHostBearingType //defines which configuration will be used
        {
            get; set;
        }

        public bool IsPedefinedConfig
        {
            get;
            set;
        }


       
        public WallOpeningType OpeningType
        {
            get; set;
        }



        public StructuralMaterialType MeterialType
        {
            get;
            set;
        } = StructuralMaterialType.Wood;
        /// <summary>
        /// Each construction gets a new GUID. On load, a value stored in the XML replaces it. The
        /// GUID keys this configuration's entries in FramingMissingTypesErrorLoger.
        /// </summary>
        public string GUID { get; set; } = Guid.NewGuid().ToString();

        //Name of the saved configuration
        public string ConfigurationName { get; set; } = "";


        public FrameInfoOpeningConfig()
        {


        }

        /// <summary>
        /// Prefers the current name of the cached repository configuration whose GUID matches
        /// ConfigurationGUID. For example, with "A" stored in confData and a matching repository
        /// item now named "B", the folder is ...\B\.... If the GUID is blank, has no match (First
        /// throws) or the lookup fails, the stored name is used.
        /// </summary>
        public static string GetPath(FrameConfigurationData confData, bool createDirectoryIfNotExists = true)
        {
            string configurationName = confData.ConfigurationName;
            try
            {
                if (!string.IsNullOrWhiteSpace(confData.ConfigurationGUID))
                {
                    configurationName = WallPlusConfigRepository.GetCachedConfigurationsRepository(true).Configurations.First(x => x.Item.GUID == confData.ConfigurationGUID).Item.ConfigurationName;
                }
            }
            catch { }
            return GetPath(configurationName, confData.BearingTypeOf, createDirectoryIfNotExists);            
        }
        /// <summary>
        /// Example: "Wood" with NonBearing gives &lt;framing configurations&gt;\Wood\Non-bearing
        /// Walls. Every other bearing type maps to "Bearing Walls". With createDirectoryIfNotExists
        /// false, the path is returned even if it does not exist.
        /// </summary>
        static string GetPath(string configurationName, BearingType bearingType, bool createDirectoryIfNotExists = true)
        {
            string p1 = Path.Combine(ConfigurationRepositoryPathUtils.GetPathToFramingConfigurations(), configurationName);
            string p2 = "Bearing Walls";
            if (bearingType == BearingType.NonBearing)
            {
                p2 = "Non-bearing Walls";
            }

            string complete = Path.Combine(p1, p2);

            if (!Directory.Exists(complete))
            {
                if (createDirectoryIfNotExists)
                {
                    Directory.CreateDirectory(complete);
                }
            }

            return complete;
        }

        /// <summary>
        /// Returns null unless getPerisitedItemBack is true and the read-back succeeds. Any
        /// exception while building the path, writing or reading is swallowed, so null does not
        /// tell a failure apart from not asking.
        /// </summary>
        public FrameInfoOpeningConfig Persist(FrameConfigurationData confData, string name = "", bool getPerisitedItemBack = false)
        {
            try
            {
                string fullPath = GetFullPath(confData, name);
                ApplicationData.SerializeXmlWithPath(this, fullPath);
                if (getPerisitedItemBack)
                {
                    return ApplicationData.DeserializeXmlFromPath(typeof(FrameInfoOpeningConfig), fullPath, false) as FrameInfoOpeningConfig;
                }
            }
            catch { }
            return null;
        }

        public string GetFullPath(FrameConfigurationData confData, string name = "")
        {
            string basePath = GetPath(confData);
            //Make sure directory exists
            if (!Directory.Exists(basePath))
            {
                Directory.CreateDirectory(basePath);
            }
            return GetFullPath(basePath, name);
        }
        /// <summary>
        /// A blank name falls back to ConfigurationName. For example, name "Door" gives
        /// folder\Door.xml, while an empty name with ConfigurationName "Window" gives
        /// folder\Window.xml.
        /// </summary>
        public string GetFullPath(string folderPath, string name = "")
        {
            string fullPath = "";
            if (string.IsNullOrWhiteSpace(name))
            {
                fullPath = Path.Combine(folderPath, this.ConfigurationName + ".xml");
            }
            else
            {
                fullPath = Path.Combine(folderPath, name + ".xml");
            }
            return fullPath;
        }

        /// <summary>
        /// A missing file, bad XML or a failed path lookup gives a new instance flagged
        /// IsEmptyAndInitalizedFromDefaultConstructor instead of an exception. Callers test that
        /// flag to detect the fallback.
        /// </summary>
        public static FrameInfoOpeningConfig Get(FrameConfigurationData confData, string openingConfigurationName, bool createDirecotryIfNotExists = true)
        {
            try
            {
                return
                   ApplicationData.DeserializeXmlFromPath(typeof(FrameInfoOpeningConfig), Path.Combine(GetPath(confData, createDirecotryIfNotExists), openingConfigurationName + ".xml"), false) as FrameInfoOpeningConfig;

            }
            catch { }

            return new FrameInfoOpeningConfig() { IsEmptyAndInitalizedFromDefaultConstructor = true };
        }



        /// <summary>
        /// Convenience overload that discards the missing-type list, always logs, and reports only
        /// the validity result.
        /// </summary>
        public bool IsAllOpeningTypesValid(StructuralMaterialType materialType, BeamTypesCahce beamCache, string configurationPath)
        {
            List<LayeredTypes.SerializedTypeByDepth> missingTypes;
            return IsAllOpeningTypesValid(materialType, beamCache, out missingTypes, true, configurationPath);
        }
        /// <summary>
        /// Uses the filter the beam cache last saw. If reading it or the checking call throws, the
        /// result is false and missingTypes stays the empty list created here.
        /// </summary>
        public bool IsAllOpeningTypesValid(StructuralMaterialType materialType, BeamTypesCahce beamCache, out List<LayeredTypes.SerializedTypeByDepth> missingTypes, bool log = true, string configurationPath = "")
        {
            missingTypes = new List<LayeredTypes.SerializedTypeByDepth>();
            bool valid = true;
           
            try
            {
                //Different type checking if we are dealing with Wood or CFS
                return IsAllOpeningTypesValid(beamCache, materialType, beamCache.LastSeenTypesFilter, out missingTypes, log, configurationPath);
            }
            catch
            {
                valid = false;
            }

            return valid;
        }


        /// <summary>
        /// missingTypes is created before any work, so the out value exists even if a later step
        /// throws.
        /// </summary>
        public bool IsAllOpeningTypesValid(BeamTypesCahce beamCache, StructuralMaterialType mt, TypesFilter typeFilter, out List<LayeredTypes.SerializedTypeByDepth> missingTypes, bool log = true, string configurationPath = "")
        {
            missingTypes = new List<LayeredTypes.SerializedTypeByDepth>();           
            bool valid = true;
            try
            {
                TypesChecker checker = new TypesChecker(typeFilter);

                try
                {
                    // Clears this configuration's earlier log entries first, so each run reports
                    // only the types missing now.
                    FramingMissingTypesErrorLoger.LogItems.RemoveAll(x => x.FramingUid == this.GUID);
                }
                catch { }

                bool changed = false;

                //Wood specific
                checker.CheckType(beamCache, mt, ref this.HeaderTypeUID, ref this.HeaderTypeFamilyName, ref this.HeaderTypeName, ref changed);
                checker.CheckType(beamCache, mt, ref this.KingStudTypeUID, ref this.KingTypeFamilyName, ref this.KingTypeName, ref changed);
                checker.CheckType(beamCache, mt, ref this.TrimmerStudTypeUID, ref this.TrimmerTypeFamilyName, ref this.TrimmerTypeName, ref changed);           
                checker.CheckType(beamCache, mt, ref this.SillTypeUID, ref this.SillTypeFamilyName, ref this.SillTypeName, ref changed); 
                
                

                //Custom headers
                try
                {
                    checker.IsAllLayeredTypesValid<LayeredTypes.SerializedTypeByDepth>(this.HeaderTypes?.Types, beamCache, mt);
                    valid &= checker.IsAllLayeredTypesValid(this.CustommHeaderType.Definition.Items, beamCache, mt);
                    
                }
                catch { }
                try
                {
                    checker.IsAllLayeredTypesValid<LayeredTypes.SerializedTypeByDepth>(this.TopSupportHeaderTypes?.Types, beamCache, mt);
                    valid &= checker.IsAllLayeredTypesValid(this.CustommTopSupportHeaderType.Definition.Items, beamCache, mt);

                }
                catch { }
                try
                {
                        
                    checker.IsAllLayeredTypesValid<LayeredTypes.SerializedTypeByDepth>(this.SillLayeredTypes?.Types, beamCache, mt);                        
                    valid &= checker.IsAllLayeredTypesValid(this.CustomSillType.Definition.Items, beamCache, mt);
                }
                catch { }
                try
                {
                    valid &= checker.IsAllLayeredTypesValid(this.CustomKingType.CustomKingTypeLeft.Definition.Items, beamCache, mt);

                }
                catch { }
                try
                {
                    valid &= checker.IsAllLayeredTypesValid(this.CustomKingType.CustomKingTypeRight.Definition.Items, beamCache, mt);

                }
                catch { }
                try
                {
                    checker.IsAllLayeredTypesValid<LayeredTypes.SerializedTrimmerItem>(this.TrimmerLayeredTypes?.Types, beamCache, mt);
                    
                }
                catch { }
                try
                {
                    valid &= checker.IsAllLayeredTypesValid(this.CustomTrimmerType.CustomTypeLeft.Definition.Items, beamCache, mt);

                }
                catch { }
                try
                {
                    valid &= checker.IsAllLayeredTypesValid(this.CustomTrimmerType.CustomTypeRight.Definition.Items, beamCache, mt);
                }
                catch { }
                
                try
                {
                    valid &= checker.IsAllLayeredTypesValid(this.CustomTopTrimmerType.Left.Definition.Items, beamCache, mt);
                }
                catch { }
                try
                {
                    valid &= checker.IsAllLayeredTypesValid(this.CustomTopTrimmerType.Right.Definition.Items, beamCache, mt);
                }
                catch { }

                try
                {
                    valid &= checker.IsAllLayeredTypesValid(this.CustomBottomTrimmerType.Left.Definition.Items, beamCache, mt);
                }
                catch { }
                try
                {
                    valid &= checker.IsAllLayeredTypesValid(this.CustomBottomTrimmerType.Right.Definition.Items, beamCache, mt);
                }
                catch { }

                               

                try
                {
                    valid &= checker.IsAllLayeredTypesValid(this.TopCrippleBlock.CustomConnection.Definition.Items, beamCache, mt);
                }
                catch { }
                
                try
                {
                    valid &= checker.IsAllLayeredTypesValid(this.BottomCrippleBlock.CustomConnection.Definition.Items, beamCache, mt);
                }
                catch { }


                // Left-hand and single connections are always scanned. A null member such as
                // CustomKingType makes this list throw, so the outer catch returns false and
                // missingTypes stays empty.
                List<Joins.CustomFramingJoins.Model.CustomConnectionBase> customConnectionBases = new List<Joins.CustomFramingJoins.Model.CustomConnectionBase>()
                {
                    this.CustommHeaderType,
                    this.CustommTopSupportHeaderType,

                    this.CustomSillType,
                
              
                                                                        
                    this.CustomKingType.CustomKingTypeLeft,                    
                    this.CustomTopTrimmerType.Left,
                    this.CustomBottomTrimmerType.Left,
                        
                  CustomKingType.CustomKingTypeLeft,  
                    this.CustomTrimmerType.CustomTypeLeft,  
                    this.TopCrippleBlock.CustomConnection,
                                        
                    this.BottomCrippleBlock.CustomConnection
                };
                // A right-hand definition joins the scan only when its pair is marked not
                // symmetrical.
                if (!this.CustomKingType.IsSymetrical)
                {
                    customConnectionBases.Add(this.CustomKingType.CustomKingTypeRight);
                }

                if (!this.CustomTrimmerType.IsSymetrical)
                {
                    customConnectionBases.Add(this.CustomTrimmerType.CustomTypeRight);
                }
                if (!this.CustomTopTrimmerType.IsSymetrical)
                {
                    customConnectionBases.Add(this.CustomTopTrimmerType.Right);
                }

                if (!this.CustomBottomTrimmerType.IsSymetrical)
                {
                    customConnectionBases.Add(this.CustomBottomTrimmerType.Right);
                }


                foreach (Joins.CustomFramingJoins.Model.CustomConnectionBase joinConnection in customConnectionBases)
                {
                    // Connections with no definition or no item list are skipped rather than
                    // throwing.
                    if (joinConnection?.Definition?.Items != null)
                    {
                        foreach (Joins.CustomFramingJoins.Model.CustomJoinItemWithType item in joinConnection.Definition.Items)
                        {
                            // An item counts as missing when it has a type definition whose
                            // FoundInCurrentProject is false. These entries fill missingTypes but
                            // do not change valid.
                            if (item.TypeDefinition != null && !item.TypeDefinition.FoundInCurrentProject)
                            {
                                missingTypes.Add(item.TypeDefinition);
                                if (log)
                                {
                                    this.Log(item.TypeDefinition, configurationPath);
                                }
                            }
                        }
                    }
                }
            }
            catch
            {
                valid = false;
            }

            return valid;
        }



        /// <summary>
        /// Adds one missing-type entry to the shared logger, keyed by this GUID so the removal at
        /// the start of validation can clear it. Any failure while logging is swallowed.
        /// </summary>
        public void Log(LayeredTypes.SerializedTypeByDepth commonTypeInfo, string configurationPath)
        {
            try
            {
                if (commonTypeInfo != null)
                {
                    // The message reads 'Family: Type' followed by localized text, with an English
                    // fallback when the resource key is absent.
                    string uniqueIdent = "'" + commonTypeInfo.TypeFamilyName + ": " + commonTypeInfo.TypeName + "' " + Ac.Mui.Localization.GetString("warningNotFoundInCurrentProject", "not found in current project.");
                    FramingMissingTypesErrorLoger.Log(commonTypeInfo, this.GUID, uniqueIdent, configurationPath);

                }
            }
            catch { }

        }
    }
}
