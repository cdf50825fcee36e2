/*
 * Holds one named CNC export configuration made of three child settings objects (main, truss and
 * wall) and saves or loads it as XML. Persist writes the whole object to the configurations folder
 * under a chosen or stored name, Get reads one back by name, and GetConfig reads a single fixed
 * file. Only the child setters raise PropertyChanged, so bound views refresh when a whole section
 * is replaced, but not when the name, flag or GUID changes. All three I/O methods swallow
 * exceptions, so callers learn of a failure only through a null result or a missing file.
 */
using Ac.Mui;
using ZenveFen.CommonControls.UI.TreeConfiguration.Classes;
using ZenveFen.Repository.Configuration;
using ZenveFen.Repository.Configuration.Interfaces;
using ZenveFen.Revit.FramingExtensions4D.Forms.CncExporter.Forms;
using ZenveFen.Utilities;
using System;
using System.ComponentModel;
using System.IO;
using System.Xml.Serialization;

namespace ZenveFen.Revit.FramingExtensions4D.Forms.CncExporter
{
    /// <summary>
    /// XmlSerializer uses "Configuration" as the type name here, so saved files depend on this
    /// string rather than on the class name.
    /// </summary>
    [XmlType("Configuration")]
    public class ConfigurationVM : INotifyPropertyChanged, IXmlConfiguration, IXmlConfigurationWithPersistance<ConfigurationVM>
    {

        /// <summary>
        /// Each new instance gets a fresh id. Deserialization overwrites it through the public
        /// setter, so a loaded configuration keeps its saved id.
        /// </summary>
        private string _GUID = Guid.NewGuid().ToString();

        public string GUID
        {
            get 
            {
                return _GUID;
            }
            set 
            {
                _GUID = value;
            }
        }

        /// <summary>
        /// Used only by GetConfig. Static fields are not serialized.
        /// </summary>
        static string ConfigFileName = "CncEporterConfig.xml";

        /// <summary>
        /// Persist with no argument names the file after this value, so an empty name yields a file
        /// called ".xml".
        /// </summary>
        private string _configurationName = "";

        public string ConfigurationName
        {
            get { return _configurationName; }
            set { _configurationName = value; }
        }

        private bool _IsPedefinedConfig;

        public bool IsPedefinedConfig
        {
            get { return _IsPedefinedConfig; }
            set { _IsPedefinedConfig = value; }
        }

        #region Childs       
        /// <summary>
        /// The children start non-null. XmlSerializer builds the object through the default
        /// constructor and then sets only the elements it finds, so an XML file without one of
        /// these sections keeps the default instance.
        /// </summary>
        private MainExportSettingsVM _mainSettings = new MainExportSettingsVM();
        [XmlElement("MainExportSettings")]
        public MainExportSettingsVM MainSettings
        {
            get { return _mainSettings; }
            set
            {
                _mainSettings = value;
                OnPropertyChanged("MainSettings");
            }
        }

        private TrussExportSettingsVM _trussSettings = new TrussExportSettingsVM();
        [XmlElement("TrussExportSettings")]
        public TrussExportSettingsVM TrussSettings
        {
            get { return _trussSettings; }
            set
            {
                _trussSettings = value;
                OnPropertyChanged("TrussSettings");
            }
        }

        private WallExportSettingsVM _wallSettings = new WallExportSettingsVM();
        [XmlElement("WallExportSettings")]
        public WallExportSettingsVM WallSettings
        {
            get { return _wallSettings; }
            set
            {
                _wallSettings = value;
                OnPropertyChanged("WallSettings");
            }
        }
        #endregion



        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// The handler is copied to a local so that a subscriber removed between the null check and
        /// the call cannot cause a NullReferenceException.
        /// </summary>
        protected void OnPropertyChanged(string name)
        {
            PropertyChangedEventHandler handler = PropertyChanged;
            if (handler != null)
            {
                handler(this, new PropertyChangedEventArgs(name));
            }
        }


        #region Methods

        public ConfigurationVM()
        {

        }

        /// <summary>
        /// A non-blank name only chooses the file name and does not change ConfigurationName. For
        /// example, ConfigurationName "A" with Persist("B") writes B.xml whose content still says
        /// "A".
        /// </summary>
        public void Persist(string name = "")
        {
            try
            {
                string exportConfigurationFolderPath = GLOBAL_PARAMETERS.GetConfigurationsFolderPath();

                // Creates the folder first so that the write has a directory to go into.
                if (!Directory.Exists(exportConfigurationFolderPath))
                {
                    Directory.CreateDirectory(exportConfigurationFolderPath);
                }


                if (String.IsNullOrWhiteSpace(name))
                {
                    ZenveFen.Utilities.AppDomainUtils.ApplicationData.SerializeXmlWithPath(this, Path.Combine(exportConfigurationFolderPath, this.ConfigurationName + ".xml"));
                }
                else
                {
                    ZenveFen.Utilities.AppDomainUtils.ApplicationData.SerializeXmlWithPath(this, Path.Combine(exportConfigurationFolderPath, name + ".xml"));
                }
            }
            catch { }


        }
         
        /// <summary>
        /// Reads "&lt;configurationName&gt;.xml" from the configurations folder. It returns null
        /// when reading throws or when the result is not a ConfigurationVM.
        /// </summary>
        public static ConfigurationVM Get(string configurationName)
        {

            try
            {
                return ZenveFen.Utilities.AppDomainUtils.ApplicationData.DeserializeXmlFromPath(typeof(ConfigurationVM), Path.Combine(GLOBAL_PARAMETERS.GetConfigurationsFolderPath(), configurationName + ".xml"), false) as ConfigurationVM;
            }
            catch { }
            return null;
        }

        /// <summary>
        /// A null result from reading the fixed file becomes a default instance. If reading throws,
        /// the catch leaves result null and null is returned.
        /// </summary>
        public static  ConfigurationVM GetConfig()
        {
            ConfigurationVM result = null;
            try
            {
                result = ZenveFen.Utilities.AppDomainUtils.ApplicationData.DeserializeXml(typeof(ConfigurationVM), ConfigFileName) as ConfigurationVM;
                if (result == null)
                {
                    result = new ConfigurationVM();
                }
            }
            catch { }
            return result;
        }

        #endregion
    }
}
