/*
 * Holds one named set of advanced CNC export settings and reads and writes it as an XML file in a
 * configurations folder. The settings groups are element id naming, membrane nailing, interior and
 * exterior sheathing nailing, sheathing trimming, nailers marking, siding trimming, siding nailing
 * and main frame. Each starts from its InitNew defaults. Persist writes the object to
 * "<name>.xml". Get reads it back and then calls AddMissingConfigItems, which fills in groups that
 * are absent or incomplete in the loaded file. GetPath is used by both to make sure the folder
 * exists. Persist reports failures in a message box, while Get and AddMissingConfigItems turn them
 * into null or silence.
 */
using System;
using System.ComponentModel;
using System.IO;
using ZenveFen.Repository.Configuration;
using ZenveFen.Repository.Configuration.Interfaces;
using ZenveFen.Utilities;
namespace ZenveFen.Revit.FramingExtensions4D.Classes.CNC.ExportConfig
{
    public class AdvancedConfigVM: INotifyPropertyChanged,IXmlConfiguration, IConfiguration
    {
      

        #region IConfiguration
       
            /// <summary>
            /// Every new instance gets a fresh GUID string; the setter allows a loaded or assigned
            /// value to replace it.
            /// </summary>
            private string _GUID = Guid.NewGuid().ToString();
            public string GUID { get { return _GUID; } set { _GUID = value; } }

            private string _configurationName = "";
            public string ConfigurationName { get { return _configurationName; } set { _configurationName = value; } }
            private bool _IsPedefinedConfig;
            public bool IsPedefinedConfig { get { return _IsPedefinedConfig; } set { _IsPedefinedConfig = value; } }

            /// <summary>
            /// If name is empty or whitespace, the file is named after ConfigurationName instead.
            /// With name "Wall A", the file is "Wall A.xml" in the folder. An I/O or serialization
            /// error is shown to the user and not thrown to the caller.
            /// </summary>
            public void Persist(string name, string configurationsFolder)
            {
                try
                {
                    
                    // GetPath returns the same folder string after trying to create the folder.
                    string directory = GetPath(configurationsFolder);
                    if (!Directory.Exists(directory))
                    {
                        Directory.CreateDirectory(directory);
                    }
                    if (string.IsNullOrWhiteSpace(name))
                    {
                        AppDomainUtils.ApplicationData.SerializeXmlWithPath(this, Path.Combine(directory, ConfigurationName + ".xml"));
                    }
                    else
                    {
                        AppDomainUtils.ApplicationData.SerializeXmlWithPath(this, Path.Combine(directory, name + ".xml"));
                    }
                
                }
                catch (Exception ex)
                {
                    ZenveFen.Revit.Extentions.Utilities.MessageBoxUtilities.ShowMessage(ex.Message, System.Windows.Forms.MessageBoxIcon.Error);
                }
            }
            #endregion


        #region INotifyPropertyChanged
        public event PropertyChangedEventHandler PropertyChanged;
        #endregion

        /// <summary>
        /// Builds an in-memory predefined configuration named "Test" whose groups all keep their
        /// InitNew defaults; nothing is read from disk.
        /// </summary>
        public static AdvancedConfigVM GetConfig()
            {
                AdvancedConfigVM myConfig = new AdvancedConfigVM();
                myConfig.ConfigurationName = "Test";
                myConfig.IsPedefinedConfig = true;
       
                return myConfig;
            }

            /// <summary>
            /// Loads "&lt;folder&gt;/&lt;name&gt;.xml", for example "Wall A" gives "Wall A.xml".
            /// Returns null if reading fails or the file does not hold an AdvancedConfigVM, since
            /// the "as" cast yields null.
            /// </summary>
            internal static AdvancedConfigVM Get(string name, string configurationsFolder)
            {
                try
                {

                var showSheathingWindow = AppDomainUtils.ApplicationData.DeserializeXmlFromPath(
                    typeof(AdvancedConfigVM),
                    Path.Combine(GetPath(configurationsFolder), name + ".xml"),false) as AdvancedConfigVM;
                    // Upgrading runs only on a successfully loaded object, so a loaded file always
                    // comes back with its groups completed.
                    showSheathingWindow?.AddMissingConfigItems();
                    return showSheathingWindow;
                
                }
                catch 
                {

                }

            return null;
        }

            /// <summary>
            /// Trimming settings are replaced with defaults only when null; otherwise AddMissing
            /// completes them in place. The two sheathing nailing groups are also replaced when
            /// their ConfigItems list is null or empty, so an empty list gets the full defaults
            /// rather than a merge. An exception stops the remaining steps silently, leaving
            /// earlier groups already updated.
            /// </summary>
            public void AddMissingConfigItems()
            {
                try
                {
               
                if (SheetingTrimmingSettings == null)
                {
                    SheetingTrimmingSettings = SheetingTrimmingConfig.InitNew();
                }
                else
                {
                    SheetingTrimmingSettings.AddMissing();
                }
                if (SheatingInteriorNailingSettings == null || CollectionUtils.IsNullOrEmptyIList(SheatingInteriorNailingSettings.ConfigItems))
                {
                    SheatingInteriorNailingSettings = SheatingNailingConfig.InitNew();
                }
                else
                {
                    SheatingInteriorNailingSettings.AddMissing();
                }
                if (SheatingExteriorNailingSettings == null || CollectionUtils.IsNullOrEmptyIList(SheatingExteriorNailingSettings.ConfigItems))
                {
                    SheatingExteriorNailingSettings = SheatingNailingConfig.InitNew();
                }
                else
                {
                    SheatingExteriorNailingSettings.AddMissing();
                }



            }
            catch 
                {

                }
            }
            /// <summary>
            /// Returns the given string unchanged whether or not creation worked. For a null or
            /// invalid path, the exception from Directory.CreateDirectory is caught and the same
            /// value is still returned.
            /// </summary>
            public static string GetPath(string configurationsDirectory)
            {
                string directory = configurationsDirectory;
                try
                {

                    if (!Directory.Exists(directory))
                    {
                        Directory.CreateDirectory(directory);
                    }
                }
                catch 
                {

                }
                return directory;
            }

            /// <summary>
            /// Each group field is initialized through InitNew, so a freshly constructed object has
            /// complete defaults before anything is loaded into it.
            /// </summary>
            private ElementIdNameConfig _elementIdNameConfig = ElementIdNameConfig.InitNew();
            public ElementIdNameConfig ElementIdNameSettings { get {return _elementIdNameConfig; } set { _elementIdNameConfig = value; } }

            private MembraneNailingConfig _membraneNailingConfig = MembraneNailingConfig.InitNew();
            public MembraneNailingConfig MembraneNailingSettings { get { return _membraneNailingConfig; } set { _membraneNailingConfig = value; } }
            private Revit.FramingExtensions4D.Classes.Parts.PartAnalysis.CncNailing.CncNailingConfiguration _cncNailingSettings = Revit.FramingExtensions4D.Classes.Parts.PartAnalysis.CncNailing.CncNailingConfiguration.InitNew();

            

            private SheatingNailingConfig _sheatingInteriorNailingSettings = SheatingNailingConfig.InitNew();
            public SheatingNailingConfig SheatingInteriorNailingSettings { get { return _sheatingInteriorNailingSettings; } set { _sheatingInteriorNailingSettings = value; } }

            private SheatingNailingConfig _sheatingExteriorNailingSettings = SheatingNailingConfig.InitNew();
            public SheatingNailingConfig SheatingExteriorNailingSettings { get { return _sheatingExteriorNailingSettings; } set { _sheatingExteriorNailingSettings = value; } }

            private SheetingTrimmingConfig _sheetingTrimmingConfig = SheetingTrimmingConfig.InitNew();
            public SheetingTrimmingConfig SheetingTrimmingSettings { get { return _sheetingTrimmingConfig; } set { _sheetingTrimmingConfig = value; } }

            private NailersMarkingConfig _nailersMarkingConfig = NailersMarkingConfig.InitNew();
            public NailersMarkingConfig NailersMarkingSettings { get { return _nailersMarkingConfig; } set { _nailersMarkingConfig = value; } }

            private SidingTrimmingConfig _sidingTrimmingConfig = SidingTrimmingConfig.InitNew();
            public SidingTrimmingConfig SidingTrimmingSettings { get { return _sidingTrimmingConfig; } set { _sidingTrimmingConfig = value; } }


            private SidingNailingConfig _sidingNailingConfig = SidingNailingConfig.InitNew();
            public SidingNailingConfig SidingNailingSettings { get { return _sidingNailingConfig; } set { _sidingNailingConfig = value; } }


        /// <summary>
        /// Main frame settings are neither checked nor refilled by AddMissingConfigItems; they keep
        /// whatever was loaded, or their InitNew default.
        /// </summary>
        private MainFrameConfiguration _mainFrameConfig = MainFrameConfiguration.InitNew();
        public MainFrameConfiguration MainFrameConfig { get { return _mainFrameConfig; } set { _mainFrameConfig = value; } }


    }
}
