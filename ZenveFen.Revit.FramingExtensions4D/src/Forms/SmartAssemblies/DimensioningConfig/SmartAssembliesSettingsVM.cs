/*
 * Holds one dimensioning configuration as a bindable view model and moves it to and from XML
 * files. GetConfig loads the fixed Config.xml and falls back to a fresh default. Get loads a named
 * file from the dimensioning config folder, and Persist writes one or many configurations there.
 * Most simple settings raise PropertyChanged from their setters. Nested settings objects are plain
 * get/set and stay shared by reference until GetCopy replaces them. A few setters keep related
 * flags consistent, and the SmartDimensionSettings getter picks one of the two per-detail smart
 * dimension settings on first read and caches it.
 */
using ZenveFen.Revit.FramingExtensions4D.Classes;
using ZenveFen.Utilities;
using System;
using System.ComponentModel;
using System.IO;
using System.Xml.Serialization;
using ZenveFen.Revit.FramingExtensions4D.Classes.Dimensions.SmartDimensionsIntegration;
using ZenveFen.Revit.FramingExtensions4D.Classes.Utils;
using ZenveFen.Revit.FramingExtensions4D.Forms.SmartAssemblies.Priority;
using ZenveFen.Revit.FramingExtensions4D.Forms.SmartAssemblies.ViewCrop;
using ZenveFen.Revit.FramingExtensions4D.Classes.WorkShop;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.Runtime.InteropServices;
using System.Security.Policy;
using System.Windows;


namespace ZenveFen.Revit.FramingExtensions4D.Forms.SmartAssemblies.DimensioningConfig
{
    public class SmartAssembliesSettingsVM : INotifyPropertyChanged
    {
        /// <summary>
        /// Fixed file name used only by GetConfig; Get and Persist build their file names from a
        /// configuration name instead.
        /// </summary>
        private static string ConfigFileName = "Config.xml";
        /// <summary>
        /// Starts as local time when an instance is constructed; Persist overwrites it with UTC
        /// just before writing, so a saved file holds the UTC time of its save.
        /// </summary>
        public DateTime Date = DateTime.Now;

        /// <summary>
        /// XmlIgnore keeps this flag and the next one out of the XML, so every loaded or newly
        /// built instance starts them at false until code sets them.
        /// </summary>
        [XmlIgnore]
        public bool JoinSideCutsTogether { get; set; } = false;

        [XmlIgnore]
        public bool SeparateFrontBackStandardCutOpeningsFromStandardCuts { get; set; } = false;


        #region GUID

        /// <summary>
        /// Generated fresh for each constructed instance and replaced by whatever a loaded file or
        /// CovertToNew assigns.
        /// </summary>
        public string GUID
        {
            get => _GUID;
            set => _GUID = value;
        }

        private string _GUID = Guid.NewGuid().ToString();

        #endregion GUID

        #region ConfigurationName

        /// <summary>
        /// Persist uses this plus ".xml" as the file name when no name argument is given, so two
        /// configurations with the same name write to the same file and the later write replaces
        /// the earlier.
        /// </summary>
        private string _configurationName = "";

        public string ConfigurationName
        {
            get { return _configurationName; }
            set { _configurationName = value; }
        }

        #endregion ConfigurationName

        #region IsPedefinedConfig

        private bool _IsPedefinedConfig = false;

        public bool IsPedefinedConfig
        {
            get { return _IsPedefinedConfig; }
            set { _IsPedefinedConfig = value; }
        }

        #endregion IsPedefinedConfig

        #region MainElementPriorities

        private ElementMeasureInViewPriorities _mainElementMeasureInViewPriorities;

        /// <summary>
        /// Built lazily on first read from whatever VisibilityMainElement holds at that moment.
        /// Later assignments to VisibilityMainElement do not rebuild it, and assigning null makes
        /// the next read build a new one.
        /// </summary>
        public ElementMeasureInViewPriorities MainElementPriorities
        {
            get
            {
                if (_mainElementMeasureInViewPriorities == null)
                {
                    _mainElementMeasureInViewPriorities = new ElementMeasureInViewPriorities(VisibilityMainElement);
                }
                return _mainElementMeasureInViewPriorities;
            }
            set
            {
                _mainElementMeasureInViewPriorities = value;
            }
        }

        #endregion MainElementPriorities

        #region VisibilityMainElement

        private VisibilityVM _vis = new VisibilityVM();

        public VisibilityVM VisibilityMainElement
        {
            get { return _vis; }
            set { _vis = value; OnPropertyChanged("VisibilityMainElement"); }
        }

        #endregion VisibilityMainElement

        #region CommonDimensionType

        private DimensionTypeConfigItem _commonDimensionType = new DimensionTypeConfigItem();

        public DimensionTypeConfigItem CommonDimensionType
        {
            get => _commonDimensionType;
            set => _commonDimensionType = value;
        }

        #endregion CommonDimensionType

        #region TotalDimensionType

        private DimensionTypeConfigItem _totalDimensionType = new DimensionTypeConfigItem();

        public DimensionTypeConfigItem TotalDimensionType
        {
            get => _totalDimensionType;
            set => _totalDimensionType = value;
        }

        #endregion TotalDimensionType

        #region TotalDimensionPosition

        public TotalDimensionPositioningRule TotalDimensionPosition { get; set; }

        #endregion TotalDimensionPosition

        #region DistanceFromElementFactor

        private double _distanceFromElementFactor = 3.0;

        public double DistanceFromElementFactor
        {
            get { return _distanceFromElementFactor; }
            set { _distanceFromElementFactor = value; OnPropertyChanged("DistanceFromElementFactor"); }
        }

        #endregion DistanceFromElementFactor

        #region PositioningRule

        private DimensionPositioningRules _positioningRule = DimensionPositioningRules.NoRule;

        /// <summary>
        /// Besides storing the rule, the setter may adjust OpeningSettings and CutSettings, so
        /// assigning it is not a plain field write.
        /// </summary>
        public DimensionPositioningRules PositioningRule
        {
            get { return _positioningRule; }
            set
            {
                _positioningRule = value;

                // For NoRule, each of OpeningSettings and CutSettings gets
                // PositioningRuleChangedToTopLeftBottomRight called on it. A change event for that
                // object is raised only when the call returns true.
                if (_positioningRule == DimensionPositioningRules.NoRule)
                {
                    if (OpeningSettings.PositioningRuleChangedToTopLeftBottomRight()) { OnPropertyChanged("OpeningSettings"); }
                    if (CutSettings.PositioningRuleChangedToTopLeftBottomRight()) { OnPropertyChanged("CutSettings"); }
                }

                // Raised on every assignment, even of the same value.
                // IsHorVerOpeningSettingsEnabled is computed and has no setter, so its
                // notification has to come from here or bound controls would not refresh.
                OnPropertyChanged("PositioningRule");
                OnPropertyChanged("IsHorVerOpeningSettingsEnabled");
            }
        }

        /// <summary>
        /// True for every rule except NoRule; assigning NoRule flips it to false.
        /// </summary>
        public bool IsHorVerOpeningSettingsEnabled => PositioningRule != DimensionPositioningRules.NoRule;

        #endregion PositioningRule

        #region JoinNonStandartCuts

        private bool _joinNonStandartCuts = true;

        public bool JoinNonStandartCuts
        {
            get { return _joinNonStandartCuts; }
            set
            {
                _joinNonStandartCuts = value;
                OnPropertyChanged("JoinNonStandartCuts");
            }
        }

        #endregion JoinNonStandartCuts

        #region JoinStandartCuts

        private bool _joinStandartCuts = true;

        public bool JoinStandartCuts
        {
            get { return _joinStandartCuts; }
            set
            {
                _joinStandartCuts = value;
                OnPropertyChanged("JoinStandartCuts");
            }
        }

        #endregion JoinStandartCuts

        #region JoinStandartAndNonStandartCuts

        private bool _joinStandartAndNonStandartCuts = false;

        public bool JoinStandartAndNonStandartCuts
        {
            get { return _joinStandartAndNonStandartCuts; }
            set
            {
                _joinStandartAndNonStandartCuts = value;
                OnPropertyChanged("JoinStandartAndNonStandartCuts");
                // Turning this on forces both single-kind join flags on through their own setters,
                // so each raises its event; turning it off leaves them unchanged. E.g. going to
                // true while JoinStandartCuts is false ends with all three flags true.
                if (value) { JoinStandartCuts = true; JoinNonStandartCuts = true; }
            }
        }

        #endregion JoinStandartAndNonStandartCuts

        #region JoinOpeningsInOneLine

        private bool _joinOpeningsInOneLine = true;

        public bool JoinOpeningsInOneLine
        {
            get { return _joinOpeningsInOneLine; }
            set { _joinOpeningsInOneLine = value; OnPropertyChanged("JoinOpeningsInOneLine"); }
        }

        #endregion JoinOpeningsInOneLine

        #region CutIsOpeningIfBiggerThen

        private double _cutIsOpeningIfBiggerThen = 2.0;

        public double CutIsOpeningIfBiggerThen
        {
            get { return _cutIsOpeningIfBiggerThen; }
            set { _cutIsOpeningIfBiggerThen = value; OnPropertyChanged("CutIsOpeningIfBiggerThen"); }
        }

        #endregion CutIsOpeningIfBiggerThen

        #region DimensionOpeningHoleIfGreaterThan

        /// <summary>
        /// All three IfGreaterThan thresholds start at 0, and their setters store any value,
        /// including negatives, without checks.
        /// </summary>
        private double _dimensionOpeningHoleIfGreaterThan = 0;

        public double DimensionOpeningHoleIfGreaterThan
        {
            get { return _dimensionOpeningHoleIfGreaterThan; }
            set { _dimensionOpeningHoleIfGreaterThan = value; OnPropertyChanged("DimensionOpeningHoleIfGreaterThan"); }
        }

        #endregion DimensionOpeningHoleIfGreaterThan

        #region DimensionStandardCutIfGreaterThan

        private double _dimensionStandardCutIfGreaterThan = 0;

        public double DimensionStandardCutIfGreaterThan
        {
            get { return _dimensionStandardCutIfGreaterThan; }
            set { _dimensionStandardCutIfGreaterThan = value; OnPropertyChanged("DimensionStandardCutIfGreaterThan"); }
        }

        #endregion DimensionStandardCutIfGreaterThan

        #region DimensionNonStandardCutIfGreaterThan

        private double _dimensionNonStandardCutIfGreaterThan = 0;

        public double DimensionNonStandardCutIfGreaterThan
        {
            get { return _dimensionNonStandardCutIfGreaterThan; }
            set { _dimensionNonStandardCutIfGreaterThan = value; OnPropertyChanged("DimensionNonStandardCutIfGreaterThan"); }
        }

        #endregion DimensionNonStandardCutIfGreaterThan

        #region OnlyTotalNonStandardCut

        private bool _onlyTotalNonStandardCut = false;

        public bool OnlyTotalNonStandardCut
        {
            get { return _onlyTotalNonStandardCut; }
            set { _onlyTotalNonStandardCut = value; OnPropertyChanged("OnlyTotalNonStandardCut"); }
        }

        #endregion OnlyTotalNonStandardCut

        #region MainElementSplitOnEquality

        /// <summary>
        /// Each of the four SplitDimensionOnEquality fields gets its own instance, starting
        /// disabled with a minimum of 2, so editing one group's split setting does not change
        /// another's. Their property setters replace the instance without notifying.
        /// </summary>
        private SplitDimensionOnEquality _mainElementSplitOnEquality = new SplitDimensionOnEquality()
        {
            SplitDimensionsOnEquality = false,
            MinimumNumberOfEqualSegmentsToSplit = 2
        };

        public SplitDimensionOnEquality MainElementSplitOnEquality
        {
            get => _mainElementSplitOnEquality;
            set => _mainElementSplitOnEquality = value;
        }

        #endregion MainElementSplitOnEquality

        #region CropRegionSettings

        CropRegionSettings _cropRegionSettings = new CropRegionSettings();

        public CropRegionSettings CropRegionSettings
        {
            get => _cropRegionSettings;
            set => _cropRegionSettings = value;
        }
        #endregion

        #region VisibilitySteelDetails

        private VisibilityVM _visibilitySteelDetails = new VisibilityVM();

        public VisibilityVM VisibilitySteelDetails
        {
            get { return _visibilitySteelDetails; }
            set { _visibilitySteelDetails = value; OnPropertyChanged("VisibilitySteelDetails"); }
        }

        #endregion VisibilitySteelDetails

        #region HostedOnlyTotalDimensionSteel

        private bool _hostedOnlyTotalDimensionSteel = true;

        public bool HostedOnlyTotalDimensionSteel
        {
            get { return _hostedOnlyTotalDimensionSteel; }
            set { _hostedOnlyTotalDimensionSteel = value; OnPropertyChanged("HostedOnlyTotalDimensionSteel"); }
        }

        #endregion HostedOnlyTotalDimensionSteel

        #region HostedLinesInGeometryArePrioritySteel

        private bool _hostedLinesInGeometryArePrioritySteel = true;

        public bool HostedLinesInGeometryArePrioritySteel
        {
            get { return _hostedLinesInGeometryArePrioritySteel; }
            set { _hostedLinesInGeometryArePrioritySteel = value; OnPropertyChanged("HostedLinesInGeometryArePrioritySteel"); }
        }

        #endregion HostedLinesInGeometryArePrioritySteel

        #region HostedSteelSplitOnEquality

        private SplitDimensionOnEquality _hostedSteelSplitOnEquality = new SplitDimensionOnEquality()
        {
            SplitDimensionsOnEquality = false,
            MinimumNumberOfEqualSegmentsToSplit = 2
        };

        public SplitDimensionOnEquality HostedSteelSplitOnEquality
        {
            get => _hostedSteelSplitOnEquality;
            set => _hostedSteelSplitOnEquality = value;
        }

        #endregion HostedSteelSplitOnEquality

        #region VisibilityConcreteDetails

        private VisibilityVM _visibilityConcreteDetails = new VisibilityVM();

        public VisibilityVM VisibilityConcreteDetails
        {
            get { return _visibilityConcreteDetails; }
            set { _visibilityConcreteDetails = value; OnPropertyChanged("VisibilityConcreteDetails"); }
        }

        #endregion VisibilityConcreteDetails

        #region HostedOnlyTotalDimensionConrete

        private bool _hostedOnlyTotalDimensionConrete = true;

        public bool HostedOnlyTotalDimensionConrete
        {
            get { return _hostedOnlyTotalDimensionConrete; }
            set { _hostedOnlyTotalDimensionConrete = value; OnPropertyChanged("HostedOnlyTotalDimensionConrete"); }
        }

        #endregion HostedOnlyTotalDimensionConrete

        #region HostedLinesInGeometryArePriorityConrete

        /// <summary>
        /// Defaults to true here, but PreCheck sets it to false on every configuration GetConfig
        /// returns.
        /// </summary>
        private bool _hostedLinesInGeometryArePriorityConrete = true;

        public bool HostedLinesInGeometryArePriorityConrete
        {
            get { return _hostedLinesInGeometryArePriorityConrete; }
            set { _hostedLinesInGeometryArePriorityConrete = value; OnPropertyChanged("HostedLinesInGeometryArePriorityConrete"); }
        }

        #endregion HostedLinesInGeometryArePriorityConrete

        #region HostedConcreteSplitOnEquality

        private SplitDimensionOnEquality _hostedConcreteSplitOnEquality = new SplitDimensionOnEquality()
        {
            SplitDimensionsOnEquality = false,
            MinimumNumberOfEqualSegmentsToSplit = 2
        };

        public SplitDimensionOnEquality HostedConcreteSplitOnEquality
        {
            get => _hostedConcreteSplitOnEquality;
            set => _hostedConcreteSplitOnEquality = value;
        }

        #endregion HostedConcreteSplitOnEquality

        #region RebarSettings

        private AllowRebars _rebarSettings = new AllowRebars();
        public AllowRebars RebarSettings
        {
            get { return _rebarSettings; }
            set { _rebarSettings = value; }
        }

        #endregion RebarSettings

        #region RebarsSplitOnEquality

        private SplitDimensionOnEquality _rebarsSplitOnEquality = new SplitDimensionOnEquality()
        {
            SplitDimensionsOnEquality = false,
            MinimumNumberOfEqualSegmentsToSplit = 2
        };

        public SplitDimensionOnEquality RebarsSplitOnEquality
        {
            get => _rebarsSplitOnEquality;
            set => _rebarsSplitOnEquality = value;
        }

        #endregion RebarsSplitOnEquality

        #region OpeningSettings

        /// <summary>
        /// Created at construction because the PositioningRule setter calls a method on it, and on
        /// CutSettings, whenever NoRule is assigned.
        /// </summary>
        public SmartAssembliesAdditionalOpeningSettings OpeningSettings
        {
            get;
            set;
        } = new SmartAssembliesAdditionalOpeningSettings();

        #endregion OpeningSettings

        #region CutSettings

        public StandardAndNonStandardCutsAdditionalSettings CutSettings
        {
            get;
            set;
        } = new StandardAndNonStandardCutsAdditionalSettings();

        #endregion CutSettings

        #region SteelDetailsSmartDimensionSettings

        /// <summary>
        /// Not written to XML (see ShouldSerializeSteelDetailsSmartDimensionSettings) but still
        /// read when a file contains it, and consulted when SmartDimensionSettings is first
        /// resolved.
        /// </summary>
        public ZenveFen.Revit.FramingExtensions4D.Classes.Dimensions.SmartDimensionsIntegration.SmartDimensionsSettings SteelDetailsSmartDimensionSettings
        {
            get;
            set;
        } = new ZenveFen.Revit.FramingExtensions4D.Classes.Dimensions.SmartDimensionsIntegration.SmartDimensionsSettings();

        #endregion SteelDetailsSmartDimensionSettings

        #region ConcreateDetailsSmartDimensionSettings

        public ZenveFen.Revit.FramingExtensions4D.Classes.Dimensions.SmartDimensionsIntegration.SmartDimensionsSettings ConcreateDetailsSmartDimensionSettings
        {
            get;
            set;
        } = new ZenveFen.Revit.FramingExtensions4D.Classes.Dimensions.SmartDimensionsIntegration.SmartDimensionsSettings();

        #endregion ConcreateDetailsSmartDimensionSettings

        #region FilterMainElementFacesByMaterial

        private bool _filterMainElementFacesByMaterial = true;

        public bool FilterMainElementFacesByMaterial
        {
            get => _filterMainElementFacesByMaterial;
            set
            {
                _filterMainElementFacesByMaterial = value;
                OnPropertyChanged("FilterMainElementFacesByMaterial");
            }
        }

        #endregion FilterMainElementFacesByMaterial

        #region DimesnionPrioritys

        private DimensionableItemPrioritys _dimesnionPrioritys = new DimensionableItemPrioritys(true);

        public DimensionableItemPrioritys DimesnionPrioritys
        {
            get { return _dimesnionPrioritys; }
            set { _dimesnionPrioritys = value; }
        }

        #endregion DimesnionPrioritys

        #region TagSettings

        private TagSettingsVM _tagSettings = null;

        /// <summary>
        /// XmlIgnore keeps tag settings out of saved files, so loaded and default configurations
        /// start with null here; GetConfig does not fill it.
        /// </summary>
        [XmlIgnore]
        public TagSettingsVM TagSettings
        {
            get { return _tagSettings; }
            set { _tagSettings = value; }
        }

        #endregion TagSettings

        #region PositionSettingsSteelDetails

        private PositioningSettings _positionSettingsSteelDetails = new PositioningSettings();

        public PositioningSettings PositionSettingsSteelDetails
        {
            get => _positionSettingsSteelDetails;
            set => _positionSettingsSteelDetails = value;
        }

        #endregion PositionSettingsSteelDetails

        #region PositionSettingsConcreteDetails

        private PositioningSettings _positionSettingsConcreteDetails = new PositioningSettings();

        public PositioningSettings PositionSettingsConcreteDetails
        {
            get => _positionSettingsConcreteDetails;
            set => _positionSettingsConcreteDetails = value;
        }

        #endregion PositionSettingsConcreteDetails

        /// <summary>
        /// XmlSerializer's ShouldSerialize&lt;Property&gt; convention: returning false means the
        /// property is never written, so only SmartDimensionSettings is saved. EditorBrowsable
        /// hides these helpers from IntelliSense.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public bool ShouldSerializeSteelDetailsSmartDimensionSettings() => false;

        [EditorBrowsable(EditorBrowsableState.Never)]
        public bool ShouldSerializeConcreateDetailsSmartDimensionSettings() => false;

        #region SmartDimensionSettings

        private SmartDimensionsSettings _smartDimensionSettings = null;

        /// <summary>
        /// Resolved once and cached. The first read picks steel if its
        /// UseSmartDimensionCofiguration is true, else concrete if its flag is true, else steel
        /// when non-null, else a new default. A value assigned through the setter, for example by
        /// deserialization, bypasses all of this.
        /// </summary>
        public SmartDimensionsSettings SmartDimensionSettings
        {
            get
            {
                // Everything inside runs only while the cache is empty, including the copy of the
                // precast flag into VisibilityConcreteDetails. Later changes to the concrete
                // settings are not picked up.
                if (_smartDimensionSettings == null)
                {
                    // '?? false' treats a null settings object as not enabled. E.g. steel off and
                    // concrete on gives concrete, and both on gives steel.
                    if (SteelDetailsSmartDimensionSettings?.UseSmartDimensionCofiguration ?? false)
                        _smartDimensionSettings = SteelDetailsSmartDimensionSettings;

                    else if (ConcreateDetailsSmartDimensionSettings?.UseSmartDimensionCofiguration ?? false)
                        _smartDimensionSettings = ConcreateDetailsSmartDimensionSettings;

                    // If none are set, then get primary (for comaptibility.)
                    if (_smartDimensionSettings == null)
                    {
                        // When neither flag is on, steel is taken even though it is disabled, so a
                        // new SmartDimensionsSettings is made only when steel is null.
                        if (SteelDetailsSmartDimensionSettings != null)
                            _smartDimensionSettings = SteelDetailsSmartDimensionSettings;
                        else
                            _smartDimensionSettings = new SmartDimensionsSettings();
                    }

                    // Base concrete precast cut parameters based on its own settings.
                    if (ConcreateDetailsSmartDimensionSettings != null)
                        VisibilityConcreteDetails.IncludePrecastConcreateToConreate = ConcreateDetailsSmartDimensionSettings.IncludePrecastConcreateToConreate;
                }

                return _smartDimensionSettings;
            }
            // Assigning null empties the cache, so the next read resolves again from the two
            // detail settings and reapplies the precast flag.
            set => _smartDimensionSettings = value;
        }

        #endregion SmartDimensionSettings

        /// <summary>
        /// Search in default folder.
        /// </summary>
        /// <param name="configurationName"></param>
        /// <returns></returns>
        public static SmartAssembliesSettingsVM Get(string configurationName)
        {
            // Any exception, or a deserialized object of another type, yields null. Unlike
            // GetConfig, PreCheck is not applied to what is returned.
            try
            {
                return Utilities.AppDomainUtils.ApplicationData.DeserializeXmlFromPath(typeof(SmartAssembliesSettingsVM),
                    Path.Combine(GLOBAL_PARAMETERS.GetDimensioningConfigPath(), configurationName + ".xml"), false) as SmartAssembliesSettingsVM;
            }
            catch
            {
            }

            return null;
        }

        /// <summary>
        /// Search in user folder.
        /// </summary>
        /// <returns></returns>
        public static SmartAssembliesSettingsVM GetConfig()
        {
            // Never returns null: a load that throws or yields another type falls through to a new
            // default instance, and both paths go through PreCheck.
            try
            {
                if (Utilities.AppDomainUtils.ApplicationData.DeserializeXml(typeof(SmartAssembliesSettingsVM), ConfigFileName) is SmartAssembliesSettingsVM settingsVM)
                {
                    PreCheck(settingsVM);
                    return settingsVM;
                }
            }
            catch
            {
            }

            SmartAssembliesSettingsVM newConfig = new SmartAssembliesSettingsVM();

            PreCheck(newConfig);

            return newConfig;
        }

        /// <summary>
        /// Persist to default folder.
        /// </summary>
        /// <param name="name"></param>
        public void Persist(string name = "")
        {
            // Any failure, including folder creation and the write itself, is caught and ignored,
            // and nothing tells the caller whether the file was written.
            try
            {
                // The UTC stamp stays on this instance even if the write below then fails.
                Date = DateTime.Now.ToUniversalTime();

                string path = GLOBAL_PARAMETERS.GetDimensioningConfigPath();

                // Created on demand so a save works before the folder exists.
                if (!Directory.Exists(path))
                {
                    Directory.CreateDirectory(path);
                }

                // A non-blank name only picks the file name and leaves ConfigurationName
                // unchanged. E.g. ConfigurationName "A" with name "B" writes B.xml whose content
                // still says A.
                if (string.IsNullOrWhiteSpace(name))
                    Utilities.AppDomainUtils.ApplicationData.SerializeXmlWithPath(this, Path.Combine(path, ConfigurationName + ".xml"));
                else
                    Utilities.AppDomainUtils.ApplicationData.SerializeXmlWithPath(this, Path.Combine(path, name + ".xml"));
            }
            catch
            {
            }
        }

        /// <summary>
        /// Save to Default folder.
        /// </summary>
        /// <param name="dimensionConfigs"></param>
        public static void Persist(IEnumerable<SmartAssembliesSettingsVM> dimensionConfigs)
        {
            // Each item is saved under its own ConfigurationName because the name argument is left
            // blank. Items sharing a name write the same file, so the last one in enumeration
            // order remains.
            foreach (var item in dimensionConfigs)
                item.Persist();
        }

        public SmartAssembliesSettingsVM GetCopy()
        {
            // MemberwiseClone copies value members and references alike, and only the members
            // reassigned below get their own copies. Both detail SmartDimensionsSettings,
            // SmartDimensionSettings and TagSettings stay shared with the source. GUID and names
            // carry over; the PropertyChanged subscriber list does not.
            SmartAssembliesSettingsVM retn = (SmartAssembliesSettingsVM)this.MemberwiseClone();
            // Cleared before the assignments below: the VisibilityMainElement,
            // VisibilitySteelDetails and VisibilityConcreteDetails setters raise PropertyChanged,
            // which would otherwise reach the source's subscribers through the cloned delegate.
            retn.PropertyChanged = null;

            // Read through the getter, so if the source had none yet it is first built on the
            // source and then passed to ObjectCopier.CloneXML.
            retn.MainElementPriorities = ObjectCopier.CloneXML(MainElementPriorities);

            retn.VisibilityMainElement = VisibilityMainElement.GetCopy();

            retn.CommonDimensionType = CommonDimensionType.GetCopy();
            retn.TotalDimensionType = TotalDimensionType.GetCopy();

            // SplitDimensionOnEquality.GetCopy is a MemberwiseClone, so these copies keep the
            // PropertyChanged subscribers of the source's split objects.
            retn.MainElementSplitOnEquality = MainElementSplitOnEquality.GetCopy();
            retn.VisibilitySteelDetails = VisibilitySteelDetails.GetCopy();
            retn.HostedSteelSplitOnEquality = HostedSteelSplitOnEquality.GetCopy();

            retn.VisibilityConcreteDetails = VisibilityConcreteDetails.GetCopy();
            retn.HostedConcreteSplitOnEquality = HostedConcreteSplitOnEquality.GetCopy();

            retn.RebarSettings = RebarSettings.GetCopy();
            retn.RebarsSplitOnEquality = RebarsSplitOnEquality.GetCopy();

            retn.DimesnionPrioritys = DimesnionPrioritys.GetCopy();
            retn.CropRegionSettings = ObjectCopier.CloneXML(CropRegionSettings);
            retn.OpeningSettings = ObjectCopier.CloneXML(OpeningSettings);
            retn.CutSettings = ObjectCopier.CloneXML(CutSettings);
            retn.PositionSettingsSteelDetails = ObjectCopier.CloneXML(PositionSettingsSteelDetails);
            retn.PositionSettingsConcreteDetails = ObjectCopier.CloneXML(PositionSettingsConcreteDetails);
            

            return retn;
        }

        #region INotifyPropertyChanged

        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// The handler is copied to a local before the null check, so an unsubscribe on another
        /// thread between the check and the call cannot leave a null delegate to invoke.
        /// </summary>
        protected void OnPropertyChanged(string name)
        {
            PropertyChangedEventHandler handler = PropertyChanged;
            if (handler != null)
            {
                handler(this, new PropertyChangedEventArgs(name));
            }
        }

        #endregion INotifyPropertyChanged

        #region OLD

        /// <summary>
        /// Runs on every configuration GetConfig returns, loaded or new. It forces
        /// HostedLinesInGeometryArePriorityConrete to false whatever the file held, and swallows
        /// any exception from that setter.
        /// </summary>
        private static void PreCheck(SmartAssembliesSettingsVM newConfig)
        {
            try
            {
                newConfig.HostedLinesInGeometryArePriorityConrete = false;
            }
            catch { }
        }

        #endregion OLD
    }
}
