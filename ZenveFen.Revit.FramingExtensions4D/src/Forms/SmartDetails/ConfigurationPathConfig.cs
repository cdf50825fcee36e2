/*
 * Holds the folder settings for Smart Details configurations as a bindable view model. It keeps a
 * personal folder, a main shared folder and six numbered shared slots; each slot is a flag plus a
 * path, and setting any of them raises PropertyChanged. Each path has a lazily built browse
 * command that opens a folder picker at the current path and writes back the chosen folder only on
 * OK. The Save command calls Persist, which ensures the tool folder exists, creates the main
 * shared folder when Shared is set, and writes the whole object to the XML file named by
 * ConfigFileName. GetSettings reads that file back, falling back to a fresh instance or null.
 */
using System;
using System.ComponentModel;
using System.Windows.Input;
using ZenveFen.Revit.WPFStyles.Base;
using System.Xml.Serialization;
using ZenveFen.Revit.FramingExtensions4D.Forms.SmartDetails.Controllers;
using System.Windows.Forms;
using System.IO;
using ZenveFen.Utilities;


namespace ZenveFen.Revit.FramingExtensions4D.Forms.SmartDetails
{
    /// <summary>
    /// Implements INotifyPropertyChanged so WPF bindings refresh whenever a flag or path setter
    /// runs.
    /// </summary>
    public class ConfigurationPathConfig : INotifyPropertyChanged
    {
        /// <summary>
        /// Seeds PersonalPath with a default tool folder. When IsWallPlus is false, the folder is
        /// resolved with the Smart Details configurations folder name and false. Otherwise the
        /// no-argument overload is used, which is the same one Persist creates. Because this runs
        /// for every new instance, including the fallback in GetSettings, a user who never saved
        /// still sees a personal path.
        /// </summary>
        public ConfigurationPathConfig()
        {
            if (!GLOBAL_PARAMETERS.IsWallPlus)
            {
                PersonalPath = AppDomainUtils.ApplicationData.GetApplicationDataAndToolFolder(ConfigManagerSettings.SmartDetailsConfigurationsFolderName, false);
            }
            else
                PersonalPath = AppDomainUtils.ApplicationData.GetApplicationDataAndToolFolder();
        }

        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// XmlIgnore keeps the command out of the XML written by Persist, so only flags and paths
        /// are stored.
        /// </summary>
        [XmlIgnore]
        public ICommand BrowseForPersonal
        {
            get
            {
                if (browseForPersonal == null)
                {
                    // Built on first read and cached, so a binding gets the same instance each
                    // time, and the second lambda lets it run at any time. Assigning through the
                    // setter replaces the cached command, and assigning null makes the next read
                    // build a fresh one.
                    browseForPersonal = new RelayCommandWithRS(param => this.BrowsePersonal(), param => true);
                }
                return browseForPersonal;
            }
            set
            {
                browseForPersonal = value;
            }
        }
        [XmlIgnore]
        public ICommand BrowseForShared
        {
            get
            {
                if (browseForShared == null)
                {
                    browseForShared = new RelayCommandWithRS(param => this.BrowseShared(), param => true);
                }
                return browseForShared;
            }
            set
            {
                browseForShared = value;
            }
        }
        [XmlIgnore]
        public ICommand Save
        {
            get
            {
                if (save == null)
                {
                    // Save is the entry point from the UI into Persist.
                    save = new RelayCommandWithRS(param => this.Persist(), param => true);
                }
                return save;
            }
            set
            {
                save = value;
            }
        }

        /// <summary>
        /// Stored and bound like the other flags; its field starts as true, so a new instance
        /// reports Personal as selected.
        /// </summary>
        public bool Personal
        {
            get
            {
                return personal;
            }
            set
            {
                personal = value;
                OnPropertyChanged("Personal");
            }
        }
        public string PersonalPath
        {
            get
            {
                return personalPath;
            }
            set
            {
                personalPath = value;
                OnPropertyChanged("PersonalPath");
            }
        }
        /// <summary>
        /// The only flag Persist checks: when true, Persist tries to create the SharedPath folder
        /// before writing the XML.
        /// </summary>
        public bool Shared
        {
            get
            {
                return shared;
            }
            set
            {
                shared = value;
                OnPropertyChanged("Shared");
            }
        }
        /// <summary>
        /// The folder Persist creates when Shared is true; an empty value here makes that creation
        /// fail and shows the error message.
        /// </summary>
        public string SharedPath
        {
            get
            {
                return sharedPath;
            }
            set
            {
                sharedPath = value;
                OnPropertyChanged("SharedPath");
            }
        }
        /// <summary>
        /// Shared1 to Shared6 and SharedPath1 to SharedPath6 form six numbered slots, paired by
        /// number with BrowseForShared1 to BrowseForShared6. Persist creates no folders for these
        /// slots; they are only stored in the XML.
        /// </summary>
        public bool Shared1
        {
            get
            {
                return _shared1;
            }
            set
            {
                _shared1 = value;
                OnPropertyChanged("Shared1");
            }
        }
        public bool Shared2
        {
            get
            {
                return _shared2;
            }
            set
            {
                _shared2 = value;
                OnPropertyChanged("Shared2");
            }
        }
        public bool Shared3
        {
            get
            {
                return _shared3;
            }
            set
            {
                _shared3 = value;
                OnPropertyChanged("Shared3");
            }
        }
        public bool Shared4
        {
            get
            {
                return _shared4;
            }
            set
            {
                _shared4 = value;
                OnPropertyChanged("Shared4");
            }
        }
        public bool Shared5
        {
            get
            {
                return _shared5;
            }
            set
            {
                _shared5 = value;
                OnPropertyChanged("Shared5");
            }
        }
        public bool Shared6
        {
            get
            {
                return _shared6;
            }
            set
            {
                _shared6 = value;
                OnPropertyChanged("Shared6");
            }
        }

        public string SharedPath1
        {
            get
            {
                return _sharedPath1;
            }
            set
            {
                _sharedPath1 = value;
                OnPropertyChanged("SharedPath1");
            }
        }
        public string SharedPath2
        {
            get
            {
                return _sharedPath2;
            }
            set
            {
                _sharedPath2 = value;
                OnPropertyChanged("SharedPath2");
            }
        }
        public string SharedPath3
        {
            get
            {
                return _sharedPath3;
            }
            set
            {
                _sharedPath3 = value;
                OnPropertyChanged("SharedPath3");
            }
        }
        public string SharedPath4
        {
            get
            {
                return _sharedPath4;
            }
            set
            {
                _sharedPath4 = value;
                OnPropertyChanged("SharedPath4");
            }
        }
        public string SharedPath5
        {
            get
            {
                return _sharedPath5;
            }
            set
            {
                _sharedPath5 = value;
                OnPropertyChanged("SharedPath5");
            }
        }
        public string SharedPath6
        {
            get
            {
                return _sharedPath6;
            }
            set
            {
                _sharedPath6 = value;
                OnPropertyChanged("SharedPath6");
            }
        }

        

        /// <summary>
        /// Same lazy pattern as BrowseForShared; each numbered command runs the BrowseShared method
        /// with the same number, so a wrong pairing here would fill the wrong slot.
        /// </summary>
        [XmlIgnore]
        public ICommand BrowseForShared1
        {
            get
            {
                if (_browseForShared1 == null)
                {
                    _browseForShared1 = new RelayCommandWithRS(param => this.BrowseShared1(), param => true);
                }
                return _browseForShared1;
            }
            set
            {
                _browseForShared1 = value;
            }
        }
        [XmlIgnore]
        public ICommand BrowseForShared2
        {
            get
            {
                if (_browseForShared2 == null)
                {
                    _browseForShared2 = new RelayCommandWithRS(param => this.BrowseShared2(), param => true);
                }
                return _browseForShared2;
            }
            set
            {
                _browseForShared2 = value;
            }
        }
        [XmlIgnore]
        public ICommand BrowseForShared3
        {
            get
            {
                if (_browseForShared3 == null)
                {
                    _browseForShared3 = new RelayCommandWithRS(param => this.BrowseShared3(), param => true);
                }
                return _browseForShared3;
            }
            set
            {
                _browseForShared3 = value;
            }
        }
        [XmlIgnore]
        public ICommand BrowseForShared4
        {
            get
            {
                if (_browseForShared4 == null)
                {
                    _browseForShared4 = new RelayCommandWithRS(param => this.BrowseShared4(), param => true);
                }
                return _browseForShared4;
            }
            set
            {
                _browseForShared4 = value;
            }
        }
        [XmlIgnore]
        public ICommand BrowseForShared5
        {
            get
            {
                if (_browseForShared5 == null)
                {
                    _browseForShared5 = new RelayCommandWithRS(param => this.BrowseShared5(), param => true);
                }
                return _browseForShared5;
            }
            set
            {
                _browseForShared5 = value;
            }
        }
        [XmlIgnore]
        public ICommand BrowseForShared6
        {
            get
            {
                if (_browseForShared6 == null)
                {
                    _browseForShared6 = new RelayCommandWithRS(param => this.BrowseShared6(), param => true);
                }
                return _browseForShared6;
            }
            set
            {
                _browseForShared6 = value;
            }
        }

        

        /// <summary>
        /// Passes the current path as the picker's start folder. A cancelled picker returns null,
        /// so PersonalPath and its PropertyChanged stay untouched. Any exception from the picker is
        /// caught here, so it never reaches the command.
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
        /// <summary>
        /// Same flow as BrowseShared for slot 1. For example, with SharedPath1 empty the picker
        /// opens at its own default folder, and choosing a folder then OK sets SharedPath1 and
        /// notifies the binding.
        /// </summary>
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
        public void Persist()
        {
            // If the shared folder cannot be created, for example on an unreachable shared path,
            // a message is shown and the XML file is still written; other errors do not reach
            // the caller.
            try
            {
                // The folder from the no-argument overload is the one created, not PersonalPath,
                // so a personal folder picked in the dialog is not created by this step.
                var personalPath = AppDomainUtils.ApplicationData.GetApplicationDataAndToolFolder();
                if (!System.IO.Directory.Exists(personalPath))
                {
                    System.IO.Directory.CreateDirectory(personalPath);
                }
                if (Shared)
                {
                    try
                    {
                        var path = SharedPath;
                        // Directory.CreateDirectory also builds any missing parent folders, so a
                        // new nested path under an existing share is made in one call.
                        if (!System.IO.Directory.Exists(path))
                        {
                            System.IO.Directory.CreateDirectory(path);
                        }
                    }
                    catch (Exception ex)
                    {
                        ZenveFen.Revit.Extentions.Utilities.MessageBoxUtilities.ShowMessage(ex.Message, MessageBoxIcon.Error);
                    }
                }
                // Writes this instance under ConfigFileName with whatever flags and paths it holds
                // at this moment.
                AppDomainUtils.ApplicationData.SerializeXml(this, ConfigFileName);
            }
            catch { }
        }

        /// <summary>
        /// Returns the stored settings when the file reads back as this type. A read error is
        /// swallowed, and a null or other-typed result also falls through to the check below. With
        /// initalizeIfEmpty true, the default, callers get a new instance with constructor
        /// defaults. With false they get null, so they can tell that nothing usable was stored.
        /// </summary>
        public static ConfigurationPathConfig GetSettings(bool initalizeIfEmpty = true)
        {
            try
            {
                // The type pattern both checks and casts, so a null result fails the test instead
                // of being returned.
                if (AppDomainUtils.ApplicationData.DeserializeXml(typeof(ConfigurationPathConfig), ConfigFileName) is ConfigurationPathConfig settings)
                    return settings;
            }
            catch { }
            if (initalizeIfEmpty)
            {
                return new ConfigurationPathConfig();
            }
            return null;
        }

        /// <summary>
        /// Copies the event to a local first, so a handler removed between the null check and the
        /// call cannot cause a null invocation.
        /// </summary>
        protected void OnPropertyChanged(string name)
        {
            var handler = this.PropertyChanged;
            if (handler != null)
            {
                handler(this, new PropertyChangedEventArgs(name));
            }
        }

        /// <summary>
        /// Shows a folder picker and returns the selected folder on OK, or null on Cancel or close,
        /// which every Browse method treats as no change. SelectedPath is preset only for a
        /// non-null, non-empty path, so an empty stored path leaves the picker at its own default
        /// start.
        /// </summary>
        private string BrowseForFile(string path = null)
        {
            FolderBrowserDialog fd = new FolderBrowserDialog();
            if (!string.IsNullOrEmpty(path))
                fd.SelectedPath = path;
            var result = fd.ShowDialog();
            if (result == DialogResult.OK)
            {
                return fd.SelectedPath;
            }
            return null;
        }



        /// <summary>
        /// Static and writable, so changing it redirects both Persist and GetSettings for every
        /// instance at once.
        /// </summary>
        [XmlIgnore]
        public static string ConfigFileName = "PathConfiguration.xml";
        private ICommand browseForPersonal;
        private ICommand browseForShared;
        private ICommand save;
        /// <summary>
        /// Starts as true, which becomes the Personal value of every new instance, including the
        /// fallback from GetSettings.
        /// </summary>
        private bool personal = true;
        /// <summary>
        /// Paths start as empty strings rather than null, so bindings show empty text and
        /// BrowseForFile skips presetting the start folder.
        /// </summary>
        private string personalPath = "";

        private bool shared;
        private string sharedPath = "";

        /// <summary>
        /// Backing fields for the six numbered slots, grouped per slot as flag, path and cached
        /// browse command.
        /// </summary>
        private bool _shared1;
        private string _sharedPath1 = "";
        private ICommand _browseForShared1;
        private bool _shared2;
        private string _sharedPath2 = "";
        private ICommand _browseForShared2;
        private bool _shared3;
        private string _sharedPath3 = "";
        private ICommand _browseForShared3;
        private bool _shared4;
        private string _sharedPath4 = "";
        private ICommand _browseForShared4;
        private bool _shared5;
        private string _sharedPath5 = "";
        private ICommand _browseForShared5;
        private bool _shared6;
        private string _sharedPath6 = "";
        private ICommand _browseForShared6;

    }
}
