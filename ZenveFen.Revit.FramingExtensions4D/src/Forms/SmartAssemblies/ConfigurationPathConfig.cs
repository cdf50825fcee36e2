/*
 * Holds one personal and seven shared folder locations, each with an on/off flag, and exposes them
 * to a WPF view through change notifications and commands. It can also save and load itself as
 * XML. GetSettings reads the XML from an explicit folder or from the default application-data
 * location. If nothing loads and initalizeIfEmpty is true, it builds a fresh instance instead.
 * Either way it records that folder, so the Save command later writes back to the same place.
 * GetPath returns the first flagged location whose folder exists, checked in the fixed order
 * personal, shared, then shared 1 to 6. SetPath writes one path into every flagged location.
 */
using System;
using System.IO;
using System.ComponentModel;
using System.Xml.Serialization;


using System.Windows.Input;
using ZenveFen.Revit.WPFStyles.Base;
using ZenveFen.Revit.WPFStyles;
using ZenveFen.Utilities;

namespace ZenveFen.Revit.FramingExtensions4D.Forms.SmartAssemblies
{
    public class ConfigurationPathConfig : INotifyPropertyChanged
    {
        /// <summary>
        /// The default personal folder depends on the global IsWallPlus flag. When the flag is
        /// false, the tool-folder helper is called with an extra subfolder name and a false
        /// argument. Otherwise the helper is called with no arguments.
        /// </summary>
        public ConfigurationPathConfig()
        {
            if (!GLOBAL_PARAMETERS.IsWallPlus)
            {
                // Personal default path
                PersonalPath = AppDomainUtils.ApplicationData.GetApplicationDataAndToolFolder("SmartAssemblies1401", false);
            }
            else
            {
                PersonalPath = AppDomainUtils.ApplicationData.GetApplicationDataAndToolFolder();
            }
        }

        /// <summary>
        /// A null, empty or whitespace-only argument falls back to the no-argument tool folder.
        /// This constructor never consults IsWallPlus, so it can give a different default than the
        /// parameterless constructor.
        /// </summary>
        public ConfigurationPathConfig(string initialPersonalPath)
        {
            if (! string.IsNullOrWhiteSpace(initialPersonalPath))
            {
                PersonalPath = initialPersonalPath;
            }
            else
            {
                PersonalPath = AppDomainUtils.ApplicationData.GetApplicationDataAndToolFolder();
            }
        }

        #region Construct

        /// <summary>
        /// The file name is joined to an explicit folder in Persist and GetSettings, or passed
        /// alone to the default-location XML helpers. Because it is static, it is shared by every
        /// instance.
        /// </summary>
        [XmlIgnore]
        public static string ConfigFileName = "PathConfiguration.xml";
        #endregion

        #region Binding
        #region Binding Events
        public event PropertyChangedEventHandler PropertyChanged;
        #endregion
        #region Binding Pattern raise property notification

        /// <summary>
        /// The command is built lazily on the first get and then cached. Its can-execute delegate
        /// always returns true, so a bound control stays enabled. XmlIgnore keeps the command out
        /// of the saved XML.
        /// </summary>
        [XmlIgnore]
        public ICommand BrowseForPersonal
        {
            get
            {
                if (_browseForPersonal == null)
                    _browseForPersonal = new RelayCommandWithRS(
                        (param) => { BrowsePersonal(); }, 
                        (param) => { return true; }
                        );
                return _browseForPersonal;
            }
            set { _browseForPersonal = value; }
        }
        private ICommand _browseForPersonal;

        [XmlIgnore]
        public ICommand BrowseForShared
        {
            get
            {
                if (_browseForShared == null)
                    _browseForShared = new RelayCommandWithRS(
                        (param) => { BrowseShared(); }, 
                        (param) => { return true; }
                        );
                return _browseForShared;
            }
            set 
            { 
                _browseForShared = value; 
            }
        }
        private ICommand _browseForShared;

        /// <summary>
        /// Save persists to _externalConfigurationPath. An instance whose path was never set, or
        /// was set to null or blank, therefore saves to the default application-data location
        /// rather than to a chosen folder.
        /// </summary>
        [XmlIgnore]
        public ICommand Save
        {
            get
            {
                if (_save == null)
                    _save = new RelayCommandWithRS(
                        (param) => { Persist(_externalConfigurationPath); }, 
                        (param) => { return true; }
                        );
                return _save;
            }
            set { _save = value; }
        }
        private ICommand _save;
        #endregion
        #region Binding Properties
        /// <summary>
        /// Personal starts as true, so a freshly built instance's GetPath returns PersonalPath
        /// whenever that folder exists.
        /// </summary>
        public bool Personal
        {
            get { return _personal; }
            set { _personal = value; OnPropertyChanged("Personal"); }
        }
        private bool _personal = true;

        public string PersonalPath
        {
            get { return _personalPath; }
            set { _personalPath = value; OnPropertyChanged("PersonalPath"); }
        }
        private string _personalPath = "";

        /// <summary>
        /// The flags are independent and nothing here keeps them mutually exclusive. Callers can
        /// use SetAllPathToFalse before setting a single one.
        /// </summary>
        public bool Shared
        {
            get { return _shared; }
            set { _shared = value; OnPropertyChanged("Shared"); }
        }
        private bool _shared;

        public string SharedPath
        {
            get { return _sharedPath; }
            set { _sharedPath = value; OnPropertyChanged("SharedPath"); }
        }
        private string _sharedPath = "";

        public bool Shared1
        {
            get { return _shared1; }
            set { _shared1 = value; OnPropertyChanged("Shared1"); }
        }
        private bool _shared1;
        public bool Shared2
        {
            get { return _shared2; }
            set { _shared2 = value; OnPropertyChanged("Shared2"); }
        }
        private bool _shared2;
        public bool Shared3
        {
            get { return _shared3; }
            set { _shared3 = value; OnPropertyChanged("Shared3"); }
        }
        private bool _shared3;
        public bool Shared4
        {
            get { return _shared4; }
            set { _shared4 = value; OnPropertyChanged("Shared4"); }
        }
        private bool _shared4;
        public bool Shared5
        {
            get { return _shared5; }
            set { _shared5 = value; OnPropertyChanged("Shared5"); }
        }
        private bool _shared5;
        public bool Shared6
        {
            get { return _shared6; }
            set { _shared6 = value; OnPropertyChanged("Shared6"); }
        }
        private bool _shared6;

        public string SharedPath1
        {
            get { return _sharedPath1; }
            set { _sharedPath1 = value; OnPropertyChanged("SharedPath1"); }
        }
        private string _sharedPath1 = "";
        public string SharedPath2
        {
            get { return _sharedPath2; }
            set { _sharedPath2 = value; OnPropertyChanged("SharedPath2"); }
        }
        private string _sharedPath2 = "";
        public string SharedPath3
        {
            get { return _sharedPath3; }
            set { _sharedPath3 = value; OnPropertyChanged("SharedPath3"); }
        }
        private string _sharedPath3 = "";
        public string SharedPath4
        {
            get { return _sharedPath4; }
            set { _sharedPath4 = value; OnPropertyChanged("SharedPath4"); }
        }
        private string _sharedPath4 = "";
        public string SharedPath5
        {
            get { return _sharedPath5; }
            set { _sharedPath5 = value; OnPropertyChanged("SharedPath5"); }
        }
        private string _sharedPath5 = "";
        public string SharedPath6
        {
            get { return _sharedPath6; }
            set { _sharedPath6 = value; OnPropertyChanged("SharedPath6"); }
        }
        private string _sharedPath6 = "";

        #endregion


        /// <summary>
        /// Uses the same lazy, always-enabled pattern as BrowseForPersonal. Each numbered command
        /// edits only its own SharedPath slot.
        /// </summary>
        [XmlIgnore]
        public ICommand BrowseForShared1
        {
            get
            {
                if (_browseForShared1 == null)
                    _browseForShared1 = new RelayCommandWithRS(
                        (param) => { BrowseShared1(); }, 
                        (param) => { return true; }
                        );
                return _browseForShared1;
            }
            set { _browseForShared1 = value; }
        }
        private ICommand _browseForShared1;
        [XmlIgnore]
        public ICommand BrowseForShared2
        {
            get
            {
                if (_browseForShared2 == null)
                    _browseForShared2 = new RelayCommandWithRS(
                        (param) => { BrowseShared2(); }, 
                        (param) => { return true; }
                        );
                return _browseForShared2;
            }
            set { _browseForShared2 = value; }
        }
        private ICommand _browseForShared2;
        [XmlIgnore]
        public ICommand BrowseForShared3
        {
            get
            {
                if (_browseForShared3 == null)
                    _browseForShared3 = new RelayCommandWithRS(
                        (param) => { BrowseShared3(); },
                        (param) => { return true; }
                        );
                return _browseForShared3;
            }
            set { _browseForShared3 = value; }
        }
        private ICommand _browseForShared3;
        [XmlIgnore]
        public ICommand BrowseForShared4
        {
            get
            {
                if (_browseForShared4 == null)
                    _browseForShared4 = new RelayCommandWithRS(
                        (param) => { BrowseShared4(); },
                        (param) => { return true; }
                        );
                return _browseForShared4;
            }
            set { _browseForShared4 = value; }
        }
        private ICommand _browseForShared4;
        [XmlIgnore]
        public ICommand BrowseForShared5
        {
            get
            {
                if (_browseForShared5 == null)
                    _browseForShared5 = new RelayCommandWithRS(
                        (param) => { BrowseShared5(); },
                        (param) => { return true; }
                        );
                return _browseForShared5;
            }
            set { _browseForShared5 = value; }
        }
        private ICommand _browseForShared5;
        [XmlIgnore]
        public ICommand BrowseForShared6
        {
            get
            {
                if (_browseForShared6 == null)
                    _browseForShared6 = new RelayCommandWithRS(
                        (param) => { BrowseShared6(); },
                        (param) => { return true; }
                        );
                return _browseForShared6;
            }
            set { _browseForShared6 = value; }
        }
        private ICommand _browseForShared6;


        #endregion

        #region Methods
        /// <summary>
        /// The current value is passed as the dialog's starting folder. A null result means the
        /// user did not confirm, so the path is left as it was. Any exception from the dialog is
        /// swallowed, which also leaves the path unchanged.
        /// </summary>
        public void BrowsePersonal()
        {
            try
            {
                var path = BrowseForFile(PersonalPath);
                if (path != null)
                {
                    PersonalPath = path;
                }
            }
            catch { }
        }
        /// <summary>
        /// Same flow as BrowsePersonal, applied to SharedPath.
        /// </summary>
        public void BrowseShared()
        {
            try
            {
                var path = BrowseForFile(SharedPath);
                if (path != null)
                {
                    SharedPath = path;
                }
            }
            catch { }
        }

        public void BrowseShared1()
        {
            try
            {
                var path = BrowseForFile(SharedPath1);
                if (path != null)
                {
                    SharedPath1 = path;
                }
            }
            catch { }
        }

        public void BrowseShared2()
        {
            try
            {
                var path = BrowseForFile(SharedPath2);
                if (path != null)
                {
                    SharedPath2 = path;
                }
            }
            catch { }
        }

        public void BrowseShared3()
        {
            try
            {
                var path = BrowseForFile(SharedPath3);
                if (path != null)
                {
                    SharedPath3 = path;
                }
            }
            catch { }
        }

        public void BrowseShared4()
        {
            try
            {
                var path = BrowseForFile(SharedPath4);
                if (path != null)
                {
                    SharedPath4 = path;
                }
            }
            catch { }
        }

        public void BrowseShared5()
        {
            try
            {
                var path = BrowseForFile(SharedPath5);
                if (path != null)
                {
                    SharedPath5 = path;
                }
            }
            catch { }
        }

        public void BrowseShared6()
        {
            try
            {
                var path = BrowseForFile(SharedPath6);
                if (path != null)
                {
                    SharedPath6 = path;
                }
            }
            catch { }
        }


        /// <summary>
        /// Any exception is swallowed, so a failed save gives no signal to the caller or the user.
        /// </summary>
        public void Persist(string pathToConfig = null)
        {
            try
            {
                // For example, pathToConfig "D:\Cfg" creates that folder if needed and writes
                // D:\Cfg\PathConfiguration.xml.
                if (!string.IsNullOrWhiteSpace(pathToConfig))
                {
                    var path = pathToConfig;
                    if (!Directory.Exists(path))
                    {
                        Directory.CreateDirectory(path);
                    }

                    AppDomainUtils.ApplicationData.SerializeXmlWithPath(this, Path.Combine(path, ConfigFileName));
                }
                else
                {
                    // The default folder is created up front because SerializeXml receives only
                    // the file name, not a folder.
                    var path = AppDomainUtils.ApplicationData.GetApplicationDataAndToolFolder();
                    if (!Directory.Exists(path))
                    {
                        Directory.CreateDirectory(path);
                    }

                    AppDomainUtils.ApplicationData.SerializeXml(this, ConfigFileName);
                }
            }
            catch { }
        }

        /// <summary>
        /// Forwards all three arguments unchanged to GetSettings.
        /// </summary>
        public static ConfigurationPathConfig GetSettingsFramingTools(bool initalizeIfEmpty = true, string initialPersonalPath = "", string pathToConfig = null)
        {
            return GetSettings(initalizeIfEmpty, initialPersonalPath, pathToConfig);
        }

        /// <summary>
        /// The load is tried first. A null result or any exception during loading falls through to
        /// the fallback below rather than failing. initialPersonalPath is used only when a new
        /// instance is built, so it never overrides a path read from an existing file.
        /// </summary>
        public static ConfigurationPathConfig GetSettings(bool initalizeIfEmpty = true, string initialPersonalPath = "", string pathToConfig = null)
        {
            try
            {
                ConfigurationPathConfig dims;

                if (!string.IsNullOrWhiteSpace(pathToConfig))
                {
                    dims = AppDomainUtils.ApplicationData.DeserializeXmlFromPath(typeof(ConfigurationPathConfig), Path.Combine(pathToConfig, ConfigFileName), false) as ConfigurationPathConfig;
                }
                else
                {
                    dims = AppDomainUtils.ApplicationData.DeserializeXml(typeof(ConfigurationPathConfig), ConfigFileName) as ConfigurationPathConfig;
                }

                // The folder the settings came from is stored on the instance so its Save command
                // writes back there. A blank pathToConfig is stored as given, which makes Save use
                // the default location.
                if (dims != null)
                {
                    dims.SetExternalConfigurationPath(pathToConfig);
                    return dims;
                }
            }
            catch { }

            // With initalizeIfEmpty false and no loadable file, the caller gets null and must
            // handle it.
            if (initalizeIfEmpty)
            {
                // A blank initialPersonalPath takes the parameterless constructor, so the
                // IsWallPlus rule picks the personal folder.
                if (string.IsNullOrWhiteSpace(initialPersonalPath))
                {
                    var c = new ConfigurationPathConfig();
                    c.SetExternalConfigurationPath(pathToConfig);
                    return c;
                }
                else
                {
                    var c = new ConfigurationPathConfig(initialPersonalPath);
                    c.SetExternalConfigurationPath(pathToConfig);
                    return c;
                }
            }

            return null;
        }


        /// <summary>
        /// This is the only place _externalConfigurationPath is assigned. GetSettings calls it on
        /// every non-null return path.
        /// </summary>
        public void SetExternalConfigurationPath(string pathToConfig)
        {
            _externalConfigurationPath = pathToConfig;
        }
        /// <summary>
        /// The handler is copied to a local before the null check, so a subscriber removed between
        /// the check and the call cannot make the call use null.
        /// </summary>
        protected void OnPropertyChanged(string name)
        {
            PropertyChangedEventHandler handler = PropertyChanged;
            if (handler != null)
            {
                handler(this, new PropertyChangedEventArgs(name));
            }
        }
        /// <summary>
        /// Opens a folder picker, not a file picker. It returns the selected folder only when the
        /// dialog closes with OK, and null otherwise.
        /// </summary>
        private string BrowseForFile(string path = null)
        {
            var dialog = new System.Windows.Forms.FolderBrowserDialog();

            // An empty or null path leaves the dialog at its own default starting folder.
            if (!string.IsNullOrEmpty(path))
            {
                dialog.SelectedPath = path;
            }

            
            System.Windows.Forms.DialogResult result = dialog.ShowDialog();
            if (result == System.Windows.Forms.DialogResult.OK)
            {
                return dialog.SelectedPath;
            }

            return null;
        }

        /// <summary>
        /// Example: Personal is true but its folder is missing, Shared2 is true and its folder
        /// exists, so SharedPath2 is returned. If no flag is set, or no flagged folder exists, the
        /// result is null. Directory.Exists returns false for null or empty paths rather than
        /// throwing.
        /// </summary>
        public String GetPath()
        {
            try
            {
                if (Personal)
                {
                    if (Directory.Exists(PersonalPath)) return PersonalPath;
                }
                if (Shared)
                {
                    if (Directory.Exists(SharedPath)) return SharedPath;
                }
                if (Shared1)
                {
                    if (Directory.Exists(SharedPath1)) return SharedPath1;
                }
                if (Shared2)
                {
                    if (Directory.Exists(SharedPath2)) return SharedPath2;
                }
                if (Shared3)
                {
                    if (Directory.Exists(SharedPath3)) return SharedPath3;
                }
                if (Shared4)
                {
                    if (Directory.Exists(SharedPath4)) return SharedPath4;
                }
                if (Shared5)
                {
                    if (Directory.Exists(SharedPath5)) return SharedPath5;
                }
                if (Shared6)
                {
                    if (Directory.Exists(SharedPath6)) return SharedPath6;
                }
            }
            catch { }

            return null;
        }

        /// <summary>
        /// Every flagged slot receives the same path, not just the first one, and the folder's
        /// existence is not checked. With all flags false, nothing changes.
        /// </summary>
        internal void SetPath(string path)
        {
            try
            {
                if (Personal)
                {
                    PersonalPath = path;
                }
                if (Shared)
                {
                    SharedPath = path;
                }
                if (Shared1)
                {
                    SharedPath1 = path;
                }
                if (Shared2)
                {
                    SharedPath2 = path;
                }
                if (Shared3)
                {
                    SharedPath3 = path;
                }
                if (Shared4)
                {
                    SharedPath4 = path;
                }
                if (Shared5)
                {
                    SharedPath5 = path;
                }
                if (Shared6)
                {
                    SharedPath6 = path;
                }
            }
            catch { }
        }

        /// <summary>
        /// The chained assignment goes through each property setter, so PropertyChanged fires once
        /// for each of the eight flags.
        /// </summary>
        public void SetAllPathToFalse()
        {
            Personal = Shared = Shared1 = Shared2 = Shared3 = Shared4 = Shared5 = Shared6 = false;
        }
        #endregion

        #region DataMembers

        /// <summary>
        /// Set only through SetExternalConfigurationPath and read only by the Save command.
        /// </summary>
        private string _externalConfigurationPath;

        #endregion
    }
}
