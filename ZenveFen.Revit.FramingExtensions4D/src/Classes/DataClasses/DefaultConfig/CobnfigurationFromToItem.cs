/*
 * Holds one height band of a wall configuration (From and To), its preassembly flags and the
 * opening configuration chosen for it from a list of templates, and raises PropertyChanged so
 * bound views follow each change. The selected configuration falls back to a placeholder "none"
 * entry whenever a non-empty template list no longer contains its GUID. SetAllTemplates swaps the
 * template list and then reassigns the current selection so that the selection is checked again
 * against the new list. A static helper loads the opening configurations from a repository and,
 * when the repository holds none, adds a single example or an empty placeholder configuration.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Xml.Serialization;
using ZenveFen.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.OpeningModel;
using ZenveFen.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.OpeningModel.Configurations;
using ZenveFen.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.Util;
using ZenveFen.Revit.FramingExtensions4D.Classes.Joins.CustomFramingJoins.Model;
using ZenveFen.Revit.FramingExtensions4D.Classes.WorkShop.VM;
using ZenveFen.Revit.WPFStyles;
using ZenveFen.Revit.WPFStyles.ObservableCollections;
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.Structure;
using ZenveFen.Common;
using ZenveFen.Repository;
using ZenveFen.Repository.Common;

namespace ZenveFen.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig
{
    public class CobnfigurationFromToItem : INotifyPropertyChanged
    {
        /// <summary>
        /// Not written to XML, so selection state from the grid is lost on every save and load.
        /// </summary>
        [System.Xml.Serialization.XmlIgnore]
        public bool IsSelected { get; set; }

        private bool _isSelectedEdited;

        /// <summary>
        /// Unlike most properties here, this backing field raises no PropertyChanged.
        /// </summary>
        [System.Xml.Serialization.XmlIgnore]
        public bool IsSelectedCellEdited
        {
            get => _isSelectedEdited;
            set => _isSelectedEdited = value;
        }

        private double _from;
        /// <summary>
        /// Default upper bound used by the parameterless constructor, which XML deserialization
        /// also goes through.
        /// </summary>
        private double _to = 0.328083989501312;
        /// <summary>
        /// Starts as the placeholder entry, so the selection is never null unless one is assigned
        /// directly to the field.
        /// </summary>
        private GuidAndName _ConfigurationGUID = GetNoneConfig();
        private bool _isPreassembled;
        private bool _isOpeningElementPreassembled;
        private ObservableCollectionWithItemChangeEvent<GuidAndName> _allTeplates;
        private bool _isLinkWithConfiguration;
        //Wall config from To height.As bottom and top wall constraint
        //For this heights will be created corresponding parts.
        public double From
        {
            get => _from;
            set
            {
                _from = value;
                OnPropertyChanged("From");
            }
        }

        //Wall config from To height
        public double To
        {
            get => _to;
            set
            {
                _to = value;
                OnPropertyChanged("To");
            }
        }

        //Wall config to:
        //Execute Prefabricated structure
        public bool IsPreassembled
        {
            // Reading this property can change IsOpeningElementPreassembled: if preassembly is off
            // but the opening flag was set on its own, the getter clears it and that change is
            // announced.
            get
            {
                //if this is no preassebmled so opening preassembled also don't influence
                if (!_isPreassembled && IsOpeningElementPreassembled)
                    IsOpeningElementPreassembled = false;
                return _isPreassembled;
            }
            set
            {
                // The notification for this property is raised before the dependent opening flag
                // is cleared, so listeners see two events in that order.
                _isPreassembled = value;
                OnPropertyChanged("IsPreassembled");
                //if this is no preassebmled so opening preassembled also don't influence
                if (!_isPreassembled && IsOpeningElementPreassembled)
                    IsOpeningElementPreassembled = false;
            }
        }

        //Wall config to:
        //Execute if Opening element must assembled as Single element.
        public bool IsOpeningElementPreassembled
        {
            get => _isOpeningElementPreassembled;
            set
            {
                _isOpeningElementPreassembled = value;
                OnPropertyChanged("IsOpeningElementPreassembled");
            }
        }

        public bool IsLinkWithConfiguration
        {
            get => _isLinkWithConfiguration;
            set
            {
                _isLinkWithConfiguration = value;
                OnPropertyChanged("IsLinkWithConfiguration");
            }
        }

        //Сonfiguration related wall opening
        public GuidAndName ConfigurationGUID
        {
            get
            {
                // With a null or empty template list the stored value is returned unchecked.
                // Example: a stored GUID missing from a two-item list is replaced by a new
                // placeholder, and that replacement stays in the field without any change
                // notification.
                if (AllTemplates != null && AllTemplates.Count > 0)
                {
                    if (!AllTemplates.Any(x => x.GUID == _ConfigurationGUID.GUID))
                        _ConfigurationGUID = GetNoneConfig();
                }

                return _ConfigurationGUID;
            }
            set
            {
                // A null assignment, as a combobox may send while its list is reset, is ignored
                // and keeps the previous selection.
                if (value != null)
                {
                    _ConfigurationGUID = value;
                    OnPropertyChanged("ConfigurationGUID");
                }
            }
        }

        /// <returns>Opening Empty Configuration For combobox drop down list</returns>
        public static GuidAndName GetNoneConfig()
        {
            // Each call creates a new instance, so the code compares the selection by GUID and not
            // by reference.
            return new GuidAndName("-1", Ac.Mui.Localization.GetString("globalCaptionSelectConfiguration"));
        }

        [System.Xml.Serialization.XmlIgnore]
        public ObservableCollectionWithItemChangeEvent<GuidAndName> AllTemplates
        {
            get => _allTeplates;
            set
            {
                _allTeplates = value;
                OnPropertyChanged("AllTemplates");
            }
        }

        public event PropertyChangedEventHandler PropertyChanged;

        protected void OnPropertyChanged(string name)
        {
            var handler = PropertyChanged;
            handler?.Invoke(this, new PropertyChangedEventArgs(name));
        }

        public void SetAllTemplates(List<GuidAndName> allTemplates)
        {
            // Copies the backing field, not the property, so the selection is not checked against
            // the old list. Setting it again after the swap raises ConfigurationGUID, and the next
            // read checks it against the new list.
            GuidAndName GuidAndName = new GuidAndName(_ConfigurationGUID.GUID, _ConfigurationGUID.Name);
            AllTemplates = new ObservableCollectionWithItemChangeEvent<GuidAndName>(allTemplates);
            ConfigurationGUID = GuidAndName;
        }

        public void SetAllTemplates(ObservableCollectionWithItemChangeEvent<GuidAndName> allTemplates)
        {
            // Stores the caller's collection itself, so later edits to it show up here.
            GuidAndName GuidAndName = new GuidAndName(_ConfigurationGUID.GUID, _ConfigurationGUID.Name);
            AllTemplates = allTemplates;
            ConfigurationGUID = GuidAndName;
        }

        public CobnfigurationFromToItem()
        {
        }



        /// <summary>
        /// Sets only the two bounds and raises no notifications; every other member keeps its field
        /// default.
        /// </summary>
        public CobnfigurationFromToItem(double from, double to)
        {
            _from = from;
            _to = to;
        }




        /// <summary>
        /// Builds a repository from the path derived from confData and returns its base info list.
        /// If the repository has no configurations, one fallback configuration is persisted into
        /// confData and appended.
        /// </summary>
        public static List<FrameInfoOpeningConfig> GetAllDimensioningConfigsFull(FrameConfigurationData confData, 
            StructuralMaterialType mt, BeamTypesCahce beamCache, CustomConnectionBase studBlock)
        {
            var rep = new FrameInfoOpeningConfigRepository<FrameInfoOpeningConfig>(
                FrameInfoOpeningConfig.GetPath(confData, true),
                studBlock, mt, beamCache, WallOpeningType.Undefined, true);
            var res = rep.GetConfigBaseInfo(false);

            // Tests the repository's Configurations rather than the returned list.
            if (!rep.Configurations.Any())
            {
                var defaultLibrary = System.IO.Path.Combine(
                    System.IO.Path.Combine(ZenveFen.Utilities.AppDomainUtils.ConfigAppDomain.GetComponentLibaryPath(),
                        "Metric"), "Example ConfigurationD.xml");
                // The `as` cast yields null if the file holds some other type, which sends control
                // to the placeholder branch.
                var example = ZenveFen.Utilities.AppDomainUtils.ApplicationData.DeserializeXml(typeof(FrameInfoOpeningConfig),
                    defaultLibrary) as FrameInfoOpeningConfig;
                if (example != null)
                    example.Persist(confData, "", false);
                else
                {
                    example = new FrameInfoOpeningConfig() { IsEmptyAndInitalizedFromDefaultConstructor = true };
                    example.Persist(confData, "SelectConfiguration", false);
                    // The display caption is assigned after Persist has been called with a
                    // different name.
                    example.ConfigurationName = "-- Select Configuration --";
                }

                res.Add(example);
            }

            return res;
        }
    }
}
