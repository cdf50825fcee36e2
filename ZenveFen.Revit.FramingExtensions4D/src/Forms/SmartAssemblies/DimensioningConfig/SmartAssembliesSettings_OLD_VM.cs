/*
 * Holds a smaller settings shape whose members, such as VIS, VISH and JoinSamePosition, map onto
 * SmartAssembliesSettingsVM through CovertToNew. Its Persist writes only the converted object, so
 * files it saves have the SmartAssembliesSettingsVM shape. Its static GetConfig, Get and PreCheck
 * repeat the SmartAssembliesSettingsVM loaders and return that type, never this one. Setters raise
 * PropertyChanged for bindings, and one setter keeps the join flags consistent.
 */
using ZenveFen.Revit.FramingExtensions4D.Classes;
using ZenveFen.Revit.FramingExtensions4D.Classes.Dimensions.SmartDimensionsIntegration;
using System;
using System.ComponentModel;
using System.IO;
using System.Xml.Serialization;

namespace ZenveFen.Revit.FramingExtensions4D.Forms.SmartAssemblies.DimensioningConfig
{
    public class SmartAssembliesSettings_OLD_VM : INotifyPropertyChanged
    {
        #region GUID

        public string GUID
        {
            get => _GUID;
            set => _GUID = value;
        }

        /// <summary>
        /// Fresh for each instance; CovertToNew copies it into the converted configuration, so both
        /// carry the same identity string.
        /// </summary>
        private string _GUID = Guid.NewGuid().ToString();

        #endregion GUID

        #region ConfigurationName

        private string _configurationName = "";

        public string ConfigurationName
        {
            get { return _configurationName; }
            set { _configurationName = value; }
        }

        #endregion ConfigurationName

        #region VisibilityMainElement
        private VisibilityVM _vis = new VisibilityVM();

        /// <summary>
        /// CovertToNew hands this same object to VisibilityMainElement rather than a copy.
        /// </summary>
        public VisibilityVM VIS
        {
            get { return _vis; }
            set { _vis = value; OnPropertyChanged("VIS"); }
        }

        #endregion VIS

        #region VIS
        private VisibilityVM _visHosted = new VisibilityVM();

        /// <summary>
        /// Feeds two targets in CovertToNew: it becomes VisibilitySteelDetails directly and is the
        /// constructor argument for the concrete details' new VisibilityVM.
        /// </summary>
        public VisibilityVM VISH
        {
            get { return _visHosted; }
            set { _visHosted = value; OnPropertyChanged("VISH"); }
        }
        #endregion VIS

        #region PositioningRule
        private DimensionPositioningRules _positioningRule = DimensionPositioningRules.NoRule;

        public DimensionPositioningRules PositioningRule
        {
            get { return _positioningRule; }
            set { _positioningRule = value; OnPropertyChanged("PositioningRule"); }
        }

        #endregion PositioningRule

        #region RebarSettings
        private AllowRebars _rebarSettings = new AllowRebars();

        public AllowRebars RebarSettings
        {
            get { return _rebarSettings; }
            set { _rebarSettings = value; }
        }

        

        #endregion RebarSettings

        #region JoinSamePosition
        private bool _joinSamePosition = true;

        /// <summary>
        /// CovertToNew maps this flag onto JoinNonStandartCuts.
        /// </summary>
        public bool JoinSamePosition
        {
            get { return _joinSamePosition; }
            set { _joinSamePosition = value; OnPropertyChanged("JoinSamePosition"); }
        }
        #endregion JoinSamePosition

        #region JoinStandartCuts
        private bool _joinStandartCuts = true;

        public bool JoinStandartCuts
        {
            get { return _joinStandartCuts; }
            set { _joinStandartCuts = value; OnPropertyChanged("JoinStandartCuts"); }
        }  

        #endregion JoinStandartCuts

        #region JoinStandartAndNotStandartCuts
        private bool _joinStandartAndNotStandartCuts;

        public bool JoinStandartAndNotStandartCuts
        {
            get { return _joinStandartAndNotStandartCuts; }
            set { _joinStandartAndNotStandartCuts = value; OnPropertyChanged("JoinStandartAndNotStandartCuts");
                // Turning the combined flag on forces JoinStandartCuts and JoinSamePosition on
                // through their setters. Turning it off leaves both as they were, and either can
                // still be switched off later.
                if (value) { JoinStandartCuts = true; 
                    JoinSamePosition = true; }
            }
        }
        #endregion JoinStandartAndNotStandartCuts       

        #region  FilterByMaterial
        private bool _filterByMaterial = true;

        public bool FilterByMaterial
        {
            get { return _filterByMaterial; }
            set { _filterByMaterial = value; OnPropertyChanged("FilterByMaterial"); }
        }

        #endregion FilterByMaterial

        #region HostedOnlyTotalDimensionSteel
        private bool _hostedOnlyTotalDimension = true;

        /// <summary>
        /// Maps to HostedOnlyTotalDimensionSteel in CovertToNew.
        /// </summary>
        public bool HostedOnlyTotalDimension
        {
            get { return _hostedOnlyTotalDimension; }
            set { _hostedOnlyTotalDimension = value; OnPropertyChanged("HostedOnlyTotalDimension"); }
        }
        #endregion HostedOnlyTotalDimensionSteel

        #region HostedLinesInGeometryArePrioritySteel
        private bool _hostedOnlyTotalDimensionConrete = true;

        public bool HostedOnlyTotalDimensionConrete
        {
            get { return _hostedOnlyTotalDimensionConrete; }
            set { _hostedOnlyTotalDimensionConrete = value; OnPropertyChanged("HostedOnlyTotalDimensionConrete"); }
        }
        #endregion HostedOnlyTotalDimensionSteel

        #region HostedOnlySingleLineSteel
        private bool _hostedOnlySingleLineSteel = true;

        /// <summary>
        /// The two HostedOnlySingleLine flags map to HostedLinesInGeometryArePrioritySteel and
        /// HostedLinesInGeometryArePriorityConrete in CovertToNew.
        /// </summary>
        public bool HostedOnlySingleLineSteel
        {
            get { return _hostedOnlySingleLineSteel; }
            set { _hostedOnlySingleLineSteel = value; OnPropertyChanged("HostedOnlySingleLineSteel"); }
        }
        #endregion HostedOnlySingleLineSteel

        #region HostedOnlySingleLineConcrete
        private bool _hostedOnlySingleLineConrete = true;

        public bool HostedOnlySingleLineConrete
        {
            get { return _hostedOnlySingleLineConrete; }
            set { _hostedOnlySingleLineConrete = value; OnPropertyChanged("HostedOnlySingleLineConrete"); }
        }
        #endregion HostedOnlySingleLineSteel

        #region CutIsOpeningIfBiggerThen
        private bool _joinOpeningsInOneLine = true;

        public bool JoinOpeningsInOneLine
        {
            get { return _joinOpeningsInOneLine; }
            set { _joinOpeningsInOneLine = value; OnPropertyChanged("JoinOpeningsInOneLine"); }
        }
        #endregion CutIsOpeningIfBiggerThen

        #region JoinOpeningsInOneLine
        private double _cutIsOpeningIfBiggerThen = 2;

        public double CutIsOpeningIfBiggerThen
        {
            get { return _cutIsOpeningIfBiggerThen; }
            set { _cutIsOpeningIfBiggerThen = value; OnPropertyChanged("CutIsOpeningIfBiggerThen"); }
        }
        #endregion JoinOpeningsInOneLine

        #region DistanceFromElementFactor
        private double _distanceFromElementFactor = 3.0;

        public double DistanceFromElementFactor
        {
            get { return _distanceFromElementFactor; }
            set { _distanceFromElementFactor = value; OnPropertyChanged("DistanceFromElementFactor"); }
        }
        #endregion DistanceFromElementFactor


        #region TagSettings
        private TagSettingsVM _tagSettings = null;

        /// <summary>
        /// XmlIgnore keeps this out of XML; CovertToNew passes the same object along.
        /// </summary>
        [XmlIgnore]
        public TagSettingsVM TagSettings
        {
            get { return _tagSettings; }
            set { _tagSettings = value; }
        }
        #endregion TagSettings

        private bool _IsPedefinedConfig = false;

        public bool IsPedefinedConfig
        {
            get { return _IsPedefinedConfig; }
            set { _IsPedefinedConfig = value; }
        }

        #region Parents

        public SmartAssembliesSettings_OLD_VM()
        {

        }

        #endregion Parents

        #region Events

        public event PropertyChangedEventHandler PropertyChanged;

        #endregion Events

        #region Functions

        protected void OnPropertyChanged(string name)
        {
            PropertyChangedEventHandler handler = PropertyChanged;
            if (handler != null)
            {
                handler(this, new PropertyChangedEventArgs(name));
            }
        }

        
        #endregion Functions

        #region Loader

       
            /// <summary>
            /// Same file name that SmartAssembliesSettingsVM.GetConfig passes to DeserializeXml,
            /// and this class's GetConfig reads it as that type too.
            /// </summary>
            private static string ConfigFileName = "Config.xml";

        /// <summary>
        /// Writes this configuration in the new shape (CovertToNew) with the same folder and file
        /// naming as the new class, so a new-format file with the same name is replaced and Get
        /// reads it back. The Date is not set, and failures are swallowed.
        /// </summary>
        public void Persist(string name = "")
        {
            // CovertToNew runs fresh in each branch. The converted object's Date keeps the local
            // time from its own field initializer, not a UTC save stamp.
            try
            {
                string path = GLOBAL_PARAMETERS.GetDimensioningConfigPath();

                if (!Directory.Exists(path))
                {
                    Directory.CreateDirectory(path);
                }

                if (string.IsNullOrWhiteSpace(name))
                    Utilities.AppDomainUtils.ApplicationData.SerializeXmlWithPath(CovertToNew(), Path.Combine(path, ConfigurationName + ".xml"));
                else
                    Utilities.AppDomainUtils.ApplicationData.SerializeXmlWithPath(CovertToNew(), Path.Combine(path, name + ".xml"));
            }
            catch { }
        }

        /// <summary>
        /// Behaves like SmartAssembliesSettingsVM.GetConfig: it reads the new type, never returns
        /// null, and runs PreCheck on the loaded or default result.
        /// </summary>
        public static SmartAssembliesSettingsVM GetConfig()
        {
            try
            {
                if (Utilities.AppDomainUtils.ApplicationData.DeserializeXml(typeof(SmartAssembliesSettingsVM), ConfigFileName) is SmartAssembliesSettingsVM settingsVM)
                {
                    PreCheck( settingsVM);
                    return settingsVM;
                }

            }
            catch { }

            SmartAssembliesSettingsVM newConfig = new SmartAssembliesSettingsVM();

            PreCheck(newConfig);

            return newConfig;
        }

        /// <summary>
        /// Same forced reset as in the new class: HostedLinesInGeometryArePriorityConrete becomes
        /// false on whatever GetConfig returns.
        /// </summary>
        private static void PreCheck(SmartAssembliesSettingsVM newConfig)
        {
           

            try
            {
             

                newConfig.HostedLinesInGeometryArePriorityConrete = false;


            }
            catch { }
        }

        /// <summary>
        /// Reads configurationName plus ".xml" from the dimensioning folder as
        /// SmartAssembliesSettingsVM. Any exception or other result type gives null, and PreCheck
        /// is not applied.
        /// </summary>
        public static SmartAssembliesSettingsVM Get(string configurationName)
        {
            try
            {
                //Default settings.
                return Utilities.AppDomainUtils.ApplicationData.DeserializeXmlFromPath(typeof(SmartAssembliesSettingsVM),
                    Path.Combine(GLOBAL_PARAMETERS.GetDimensioningConfigPath(), configurationName + ".xml"), false) as SmartAssembliesSettingsVM;
            }
            catch { }

            return null;
        }


        /// <summary>
        /// Members with no counterpart here keep the new class's defaults, and an exception during
        /// mapping makes the whole conversion return null.
        /// </summary>
        internal SmartAssembliesSettingsVM CovertToNew()
        {
            try
            {
                SmartAssembliesSettingsVM newConfig = new SmartAssembliesSettingsVM();

                newConfig.ConfigurationName = ConfigurationName;
                newConfig.GUID = GUID;
                newConfig.IsPedefinedConfig = IsPedefinedConfig;
                // Main and steel visibility are shared by reference with this object, while
                // concrete visibility gets its own new VisibilityVM constructed from VISH.
                newConfig.VisibilityConcreteDetails = new VisibilityVM(VISH);
                newConfig.VisibilityMainElement = VIS;
                newConfig.VisibilitySteelDetails = VISH;
                // TagSettings and RebarSettings are handed over as the same objects, not copies.
                newConfig.TagSettings = TagSettings;

                newConfig.RebarSettings = RebarSettings;

                // Assignment runs the new class's setter; for NoRule that calls
                // PositioningRuleChangedToTopLeftBottomRight on the new object's default opening
                // and cut settings.
                newConfig.PositioningRule = PositioningRule;

                newConfig.JoinStandartCuts = JoinStandartCuts;
                // Order matters: the combined flag's setter forces both single flags true, and
                // then JoinNonStandartCuts is overwritten with JoinSamePosition. E.g. combined
                // true with JoinSamePosition false ends with JoinStandartCuts true and
                // JoinNonStandartCuts false.
                newConfig.JoinStandartAndNonStandartCuts = JoinStandartAndNotStandartCuts;
                newConfig.JoinOpeningsInOneLine = JoinOpeningsInOneLine;
                newConfig.JoinNonStandartCuts = JoinSamePosition;

                newConfig.HostedOnlyTotalDimensionSteel = HostedOnlyTotalDimension;
                newConfig.HostedOnlyTotalDimensionConrete = HostedOnlyTotalDimensionConrete;
                newConfig.HostedLinesInGeometryArePrioritySteel = HostedOnlySingleLineSteel;
                newConfig.HostedLinesInGeometryArePriorityConrete = HostedOnlySingleLineConrete;

                newConfig.FilterMainElementFacesByMaterial = FilterByMaterial;

                newConfig.DistanceFromElementFactor = DistanceFromElementFactor;
                newConfig.CutIsOpeningIfBiggerThen = CutIsOpeningIfBiggerThen;

                return newConfig;
            }
            catch { }

            return null;
        }

        #endregion Loader
    }
}
