/*
 * Collects, for the host types in a Revit document (wall, floor and ceiling, or roof types), the
 * layer information kept on each type, links every layer to framing, sheathing or part
 * configurations, and later writes those links back onto the types. GetAllLinkInfo picks the host
 * classes from global state, loads the configuration repositories and converts sheathing and part
 * entries to FrameConfigurationBase. It then builds the object through GetConfig and the
 * constructor, which runs Init. Init fills the configuration lists and the sorted project
 * materials, then adds one info entry per kept host type. Persist resolves each layer's chosen
 * names to GUIDs against those same lists, so the lists must be filled before it runs.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Serialization;
using ZenveFen.Revit.FramingExtensions4D;
using ZenveFen.Revit.FramingExtensions4D.Classes.DataClasses;
using ZenveFen.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig;
using ZenveFen.Revit.FramingExtensions4D.Classes.XmlConfigurations;
using ZenveFen.Revit.FramingExtensions4D.Frame.Layers;
using ZenveFen.Revit.FramingExtensions4D.Forms.PartConfiguration.VM;
using ZenveFen.Revit.FramingExtensions4D.NewFolder;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;

using ZenveFen.ElementUtils;

namespace Tallenex.Revit.Framing4D.UI.ViewModels.FrameHostTypes
{

    public partial class FrameHostTypesMegaConfig
    {
        /// <summary>
        /// Holds one entry per host type that Init kept; it is the only list here whose property is
        /// not excluded from XML serialization.
        /// </summary>
        private List<HostObjectAttrbutesAndLayerInfo> _frameHostTypes;
        private List<PersistableMaterial> _allProjectMaterials;
        private List<FrameConfigurationBase> _allFramingConfigurations;
        private List<FrameConfigurationBase> _allSheathingConfigurations;
        private List<FrameConfigurationBase> _allPartConfigurations;


        /// <summary>
        /// Excluded from XML because the list is rebuilt from the repositories each time the object
        /// is built, not read back from a saved file.
        /// </summary>
        [XmlIgnore()]
        public List<FrameConfigurationBase> AllFramingConfigurations
        {
            get => _allFramingConfigurations;
            set => _allFramingConfigurations = value;
        }

        [XmlIgnore()]
        public List<FrameConfigurationBase> AllSheathingConfigurations
        {
            get => _allSheathingConfigurations;
            set => _allSheathingConfigurations = value;
        }

        [XmlIgnore()]
        public List<FrameConfigurationBase> AllPartConfigurations
        {
            get => _allPartConfigurations;
            set => _allPartConfigurations = value;
        }
        /// <summary>
        /// The only list property without XmlIgnore, so a serialized copy carries just the per-type
        /// layer info and not the configuration catalogues.
        /// </summary>
        public List<HostObjectAttrbutesAndLayerInfo> FrameHostTypes
        {
            get => _frameHostTypes;
            set => _frameHostTypes = value;
        }

        [XmlIgnore()]
        public List<PersistableMaterial> AllProjectMaterials
        {
            get => _allProjectMaterials;
            set => _allProjectMaterials = value;
        }

        /// <summary>
        /// Starts with the framing field visibility; virtual so a derived class can supply another
        /// set.
        /// </summary>
        [XmlIgnore()]
        public virtual VisibilityOfFields VisibilityOfFields { get; set; } = VisibilityOfFields.GetForFraming();



        /// <summary>
        /// Creates the host-type list before Init because Init appends to it; passes lightweight as
        /// false and no parent form, so every layer is matched against all three configuration
        /// lists.
        /// </summary>
        public FrameHostTypesMegaConfig(Document doc, 
                                        List<FrameConfigurationBase> allFramingConfigurations,
                                        List<FrameConfigurationBase> allSheathingConfigurations,
                                        List<FrameConfigurationBase> allPartConfigurations,
                                        IEnumerable<System.Type> hostObjectTypes)
        {
            this._frameHostTypes = new List<HostObjectAttrbutesAndLayerInfo>();

            Init<FrameConfigurationBase>(doc, allFramingConfigurations, allSheathingConfigurations, hostObjectTypes, parentFormWhoSetThisConfiguration: null,
                false, allPartConfigurations);
        }

        /// <summary>
        /// Keeps basic and curtain walls whose function is interior or exterior. For example, a
        /// basic exterior wall returns true, while a curtain wall whose function is foundation, or
        /// a stacked wall of any function, returns false.
        /// </summary>
        public static bool IsWallTypeAllowed(WallType wt)
        {
            var isBasicWall = wt.Kind == WallKind.Basic;
            var isCurtainWall = wt.Kind == WallKind.Curtain;

            var isInterior = wt.Function == WallFunction.Interior;
            var isExterior = wt.Function == WallFunction.Exterior;

            return (isBasicWall || isCurtainWall) && (isInterior || isExterior);
        }

        /// <summary>
        /// Replaces any earlier list, wraps each material in the document, then re-sorts the
        /// wrappers by Name so they are listed alphabetically.
        /// </summary>
        private void InitAllProjectMaterials(Document doc)
        {
            AllProjectMaterials = new List<PersistableMaterial>();
            var allMats = doc.GetElementsOfClass<Material>();

            foreach (var m in allMats)
            {
                AllProjectMaterials.Add(new PersistableMaterial(m));
            }

            AllProjectMaterials = AllProjectMaterials.OrderBy(x => x.Name).ToList();
        }

        /// <summary>
        /// Takes the configurations, the project's materials and, for each host type of the given
        /// classes in the document (wall types only where allowed), the layer configuration kept
        /// on it or a new one, matched to the type's layers. A lightweight read leaves the names of
        /// the layers' configurations as they were kept.
        /// </summary>
        private void Init<T>(Document doc,
                             List<T> allFramingConfigurations,
                             List<T> allSheathingConfigurations,
                             IEnumerable<System.Type> hostObjectTypes,
                             object parentFormWhoSetThisConfiguration,
                             bool lightweight,
                             List<T> allPartConfigurations) where T : FrameConfigurationBase
        {
            // A null list becomes an empty one, so later Find calls simply find nothing; the Cast
            // builds a new list of the base type, leaving the caller's list unchanged.
            AllFramingConfigurations = (allFramingConfigurations ?? new List<T>()).Cast<FrameConfigurationBase>().ToList();
            AllSheathingConfigurations = (allSheathingConfigurations ?? new List<T>()).Cast<FrameConfigurationBase>().ToList();
            AllPartConfigurations = (allPartConfigurations ?? new List<T>()).Cast<FrameConfigurationBase>().ToList();
            InitAllProjectMaterials(doc);

            foreach (var hostObjectType in hostObjectTypes)
            {
                // OfType drops any collected element that does not derive from HostObjAttributes,
                // so a class that is not a host type adds no entries.
                foreach (var hostType in new FilteredElementCollector(doc).OfClass(hostObjectType).OfType<HostObjAttributes>())
                {
                    // Only wall types are filtered; floor, ceiling and roof types are all kept.
                    if (hostType is WallType wallType && !IsWallTypeAllowed(wallType))
                        continue;

                    // Reuses the info already stored on the type when GetLinkInfo returns one,
                    // otherwise starts a new entry for it.
                    var info = HostObjectAttrbutesAndLayerInfo.GetLinkInfo(hostType) ?? new HostObjectAttrbutesAndLayerInfo(hostType);
                    // The lightweight update gets no configuration lists, so layer configuration
                    // names stay as they were stored.
                    if (lightweight)
                        info.Update(hostType, parentFormWhoSetThisConfiguration: parentFormWhoSetThisConfiguration);
                    else
                        info.Update(hostType, AllFramingConfigurations, AllSheathingConfigurations, AllPartConfigurations, parentFormWhoSetThisConfiguration);
                    // Entries follow the order of hostObjectTypes and, within each class, the
                    // collector's order.
                    _frameHostTypes.Add(info);
                }
            }
        }

        /// <summary>
        /// Finds the configuration of a host type, by GUID first and then by type name.
        /// </summary>
        public HostObjectAttrbutesAndLayerInfo FindInConfig(HostObjAttributes frameHostType)
        {
            // Stays null when the argument is null, when neither search matches, or when the
            // search throws, because the exception is swallowed.
            HostObjectAttrbutesAndLayerInfo retval = null;

            try
            {
                if (frameHostType != null)
                {
                    // Find by GUID
                    retval = FrameHostTypes.Find(x => 
                        x.FrameHostTypeInfo != null && x.FrameHostTypeInfo.Guid == frameHostType.UniqueId);

                    // The name search runs only when no entry carries the type's UniqueId, and it
                    // takes the first entry whose stored type name matches.
                    if (retval == null)
                    {
                        // Find by Name for backward compatibility
                        retval = FrameHostTypes.Find(x =>
                            x.FrameHostTypeInfo != null && x.FrameHostTypeInfo.TypeName == frameHostType.Name);
                    }
                }
            }
            catch
            {

            }

            return retval;
        }

        public FrameHostTypesMegaConfig()
        {
        }

        /// <summary>
        /// Walks every entry that still has a host type, turns its layers' chosen configuration
        /// names into GUIDs, then calls PersistOn on the type. Each layer step and each type sits
        /// in its own try block, so one failure skips only that step, and no error reaches the
        /// caller.
        /// </summary>
        public virtual void Persist()
        {
            try
            {
                foreach (var frameType in this.FrameHostTypes)
                {
                    if (frameType?.FrameHostTypeInfo?.FrameHostType != null)
                    {
                        //loop through all of the frame types Layers and update 
                        //their configuratioName and *HostConfig link
                        try
                        {
                            foreach (var layer in frameType.LayerInfo)
                            {
                                try
                                {
                                    //get frame conig
                                    FrameConfigurationBase newFrameConfig = AllFramingConfigurations.Find(x => 
                                        x.Name == layer.ConfigurationName);

                                    // The lookup compares the layer's ConfigurationName with each
                                    // configuration's Name and takes the first match, whose Guid
                                    // then replaces the stored one.
                                    if (newFrameConfig != null)
                                    {
                                        layer.ConfigurationGUID = newFrameConfig.Guid;
                                    }
                                    else
                                    {
                                        // If the form sets one to none, don't change existing config for scenario where user 
                                        // didn't select any new config for any layer.
                                        if (layer.ConfigurationName == FrameConfigurationBase.GetNoneString() &&
                                            layer.ConfigurationGUID != "-1" &&
                                            layer.ConfigurationWasSetToNoneByUserInUiSession)
                                        {
                                            // Here "-1" stands for no configuration. It is written
                                            // only when the user picked none during this session;
                                            // a layer that merely shows the none string, for
                                            // example because its saved configuration name matched
                                            // nothing, keeps its old GUID.
                                            layer.ConfigurationGUID = "-1";
                                        }
                                    }
                                }
                                catch
                                {

                                }



                                try
                                {
                                    //get sheathing conig
                                    if (FrameLayerTypeUtils.IsSheathing(layer.FramingLayerType))
                                    {
                                        var sheathingConfig = AllSheathingConfigurations.Find(x => x.Name == layer.SheathingConfigurationName);
                                        if (sheathingConfig != null)
                                        {
                                            layer.SheathingConfigurationGUID = sheathingConfig.Guid;
                                        }
                                    }
                                    else
                                    {
                                        var newSheathingConfig = AllPartConfigurations.Find(x => x.Name == layer.SheathingConfigurationName);
                                        if (newSheathingConfig != null)
                                        {
                                            layer.SheathingConfigurationGUID = newSheathingConfig.Guid;
                                        }
                                    }

                                    // If the form sets one to none, don't change existing config for scenario where user 
                                    // didn't select any new config for any layer.
                                    if (layer.SheathingConfigurationName == FrameConfigurationBase.GetNoneString() &&
                                        layer.SheathingConfigurationGUID != "-1" &&
                                        layer.SheathingConfigurationWasSetToNoneByUserInUiSession)
                                    {
                                        // Runs after the lookup and follows the framing rule
                                        // above: the GUID is cleared to "-1" only for a none
                                        // choice made by the user in this session.
                                        layer.SheathingConfigurationGUID = "-1";
                                    }


                                }
                                catch
                                {

                                }


                            }
                        }
                        catch
                        {

                        }

                        //persist frame HostType info
                        try
                        {
                            // Writes the updated info back onto the Revit host type; a failure
                            // here is ignored and the loop moves on to the next type.
                            frameType.PersistOn(frameType.FrameHostTypeInfo.FrameHostType);
                        }
                        catch
                        {
                        }

                    } // end of if
                }// end of loop
            }
            catch
            {
            }

        }

        /// <summary>
        /// Adds nothing to the constructor; it only builds a fresh instance from the given lists.
        /// </summary>
        public static FrameHostTypesMegaConfig GetConfig(
            Document doc,
            List<FrameConfigurationBase> allFramingConfigurations,
            List<FrameConfigurationBase> allSheathingConfigurations,
            List<FrameConfigurationBase> allPartConfigurations,
            IEnumerable<System.Type> hostObjectTypes)
        {
            return new FrameHostTypesMegaConfig(
                doc, allFramingConfigurations, allSheathingConfigurations, allPartConfigurations, hostObjectTypes);
        }

        public static FrameHostTypesMegaConfig GetAllLinkInfo(Document doc, IEnumerable<System.Type> hostObjectTypes)
        {
            // All three sources come from static repository getters, so each call reads whatever
            // those repositories hold at that moment.
            var wallPlusConfigRepository = WallPlusConfigRepository.GetConfigurationsRepository();

            var allSheathingConfigurations = PartOrSheathingConfigurationVmRepository<SheathingConfigurationVM>.GetRepository();
            var allPartConfigurations =  PartOrSheathingConfigurationVmRepository<PartConfigurationVM>.GetRepository();

            var allFramingConfigurations = wallPlusConfigRepository.GetConfigBaseInfo();

            // Sheathing and part entries are rebuilt as FrameConfigurationBase objects that keep
            // only a name and a GUID, with the configuration type set to NONE. That is all Persist
            // needs, since it matches on Name and copies Guid.
            var allSheathingConfigurationsConverted = allSheathingConfigurations.GetConfigBaseInfo(false).Select(
                config => new FrameConfigurationBase(
                    config.ConfigurationName, config.GUID, ZenveFen.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.Config.ConfigurationType.NONE)).ToList();

            var allPartConfigurationsConverted = allPartConfigurations.GetConfigBaseInfo(false).Select(
                config => new FrameConfigurationBase(
                    config.ConfigurationName, config.GUID, ZenveFen.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.Config.ConfigurationType.NONE)).ToList();

            return GetConfig(doc, allFramingConfigurations, allSheathingConfigurationsConverted, allPartConfigurationsConverted, hostObjectTypes);
        }



        /// <summary>
        /// Chooses host classes from GLOBAL_STATE: floor framing gives floor and ceiling types, a
        /// roof state gives roof types, and any other state falls back to wall types.
        /// </summary>
        public static FrameHostTypesMegaConfig GetAllLinkInfo(Document doc)
        {
            if (GLOBAL_STATE.FRAME_HOST_TYPE == FrameHostType.FloorFrame)
            {
                return GetAllLinkInfo(doc, new List<System.Type>()
                {
                    typeof(FloorType), typeof(CeilingType)
                });
            }
            else if (GLOBAL_STATE.IsRoof())
            {
                return GetAllLinkInfo(doc, new List<System.Type>()
                {
                    typeof(RoofType)
                });
            }
            else
            {
                return GetAllLinkInfo(doc, new List<System.Type>()
                {
                    typeof(WallType)
                });
            }
        }

    }

}
