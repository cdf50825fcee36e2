/*
 * Holds one complete sheathing part configuration as a view model: dimensions, layout, corner, T
 * and free-end connections, split, opening offsets, CNC nailing and marking settings, with a
 * generated GUID and a name. A new instance fills every settings group with a fresh object, while
 * GetConfig builds a predefined instance whose L and T connection pieces are set up explicitly.
 * Persist refreshes layer type info from the static Revit document and writes the instance as XML
 * into the split sheathing configuration folder. Get reads an instance back from that folder by
 * name, and ShowPartConfigurationWindow maps the shared configuration window's outcome to a Revit
 * command result.
 */
using System;
using System.ComponentModel;
using ZenveFen.Revit.FramingExtensions4D.Forms.PartConfiguration.VM.SheetingDimensions;
using ZenveFen.Revit.FramingExtensions4D.Forms.PartConfiguration.Model;
using ZenveFen.Repository.Configuration;
using ZenveFen.Repository.Configuration.Interfaces;
using ZenveFen.Revit.FramingExtensions4D.Classes.Parts.PartAnalysis.CncNailing;
using ZenveFen.SplitExtentions.View;
using Autodesk.Revit.UI;
using System.IO;
using ZenveFen.Utilities.AppDomainUtils;


namespace ZenveFen.Revit.FramingExtensions4D.Forms.PartConfiguration.VM
{
    public class SheathingConfigurationVM : INotifyPropertyChanged, IXmlConfiguration, IConfiguration,
        IXmlConfigurationWithPersistance<SheathingConfigurationVM>, IConfigurationName
    {
        #region Public Properties
        public SheatingDimensions SheatingDimensionSettings { get; set; }
        public SheatingLayoutSet SheatingLayoutSettings { get; set; }
        public CornerConnectionSet LConnectionSettings { get; set; }
        public CornerConnectionSet VConnectionSettings { get; set; }
        public SplitSettingViewModel SplitSettings { get; set; }
        public TConnectionSet TConnectionSettings { get; set; }
        public FreeEndConnectionSet FreeEndConnectionSettings { get; set; }
        public SheathingAdditionalOpeningOffsetSet AdditionalOpeningOffsets { get; set; }
        public CncNailingConfiguration CncNailingSettings { get; set; }
        public SheatingMarkSet SheatingMarkSettings { get; set; }
        public string GUID { get; set; }
        public string ConfigurationName { get; set; }
        #endregion

        #region Constructors
        public SheathingConfigurationVM()
        {
            SheatingDimensionSettings = new SheatingDimensions();
            SheatingLayoutSettings = new SheatingLayoutSet();
            LConnectionSettings = new CornerConnectionSet();
            VConnectionSettings = new CornerConnectionSet();
            SplitSettings = new SplitSettingViewModel();
            TConnectionSettings = new TConnectionSet();
            FreeEndConnectionSettings = new FreeEndConnectionSet();
            AdditionalOpeningOffsets = new SheathingAdditionalOpeningOffsetSet();
            CncNailingSettings = CncNailingConfiguration.InitNew();
            SheatingMarkSettings = new SheatingMarkSet();
            // Each constructed instance gets its own new GUID string.
            GUID = Guid.NewGuid().ToString();
            ConfigurationName = "";
        }
        #endregion

        #region Public Methods
        public static Result ShowPartConfigurationWindow(UIApplication uiApp)
        {
            // Only a result of exactly true maps to Succeeded; any other result gives Failed.
            if (TMainWindow2PartOrSheathingConfigurationShower.ShowForm<SheathingConfigurationVM>(uiApp, null, true) == true)
            {
                return Result.Succeeded;
            }
            return Result.Failed;
        }
        #endregion

        #region Events
        public event PropertyChangedEventHandler PropertyChanged;
        #endregion

        #region Public Properties
        /// <summary>
        /// False for instances from the constructor; GetConfig sets it to true.
        /// </summary>
        public bool IsPedefinedConfig { get; set; }
        #endregion

        #region Public Methods
        public static SheathingConfigurationVM GetConfig()
        {
            var result = new SheathingConfigurationVM();

            // Replaces the constructor's L set so that each of the four corner cases gets its own
            // settings object, and each one is then initialised by Init.
            result.LConnectionSettings = new CornerConnectionSet();
            result.LConnectionSettings.InnerCornerInnerSheatingSettings = new CornerConnectionSettings();
            result.LConnectionSettings.InnerCornerOuterSheatingSettings = new CornerConnectionSettings();
            result.LConnectionSettings.OuterCornerInnerSheatingSettings = new CornerConnectionSettings();
            result.LConnectionSettings.OuterCornerOuterSheatingSettings = new CornerConnectionSettings();

            result.LConnectionSettings.InnerCornerInnerSheatingSettings.Init();
            result.LConnectionSettings.InnerCornerOuterSheatingSettings.Init();
            result.LConnectionSettings.OuterCornerInnerSheatingSettings.Init();
            result.LConnectionSettings.OuterCornerOuterSheatingSettings.Init();

            // Marks the result as a predefined configuration under a fixed name.
            result.ConfigurationName = "Test";
            result.IsPedefinedConfig = true;

            // The dimension settings are rebuilt with explicit vertical and horizontal sheet
            // dimensions, and the T set gets a settings object; VConnectionSettings keeps the
            // constructor's default.
            result.SheatingDimensionSettings = new SheatingDimensions();
            result.SheatingDimensionSettings.Vertical = new SheetDimensions();
            result.SheatingDimensionSettings.Horizontal = new SheetDimensions();
            result.TConnectionSettings = new TConnectionSet();
            result.TConnectionSettings.Settings = new CornerConnectionSettings();


            return result;
        }

        /// <summary>
        /// A blank or whitespace name falls back to ConfigurationName, so Persist("Wall A") writes
        /// "Wall A.xml" and Persist() writes ConfigurationName + ".xml" in the same folder.
        /// </summary>
        public void Persist(string name = "")
        {
            try
            {
                // Type info is refreshed before serializing so that the file reflects the layer
                // types in the current document.
                UpdateDivisionProfileInfo();
                string parentPath = GLOBAL_PARAMETERS.GetSplitSheathingPartsConfigPath();
                // Creates the folder when it is missing so that the XML write has a target
                // directory.
                if (!Directory.Exists(parentPath))
                {
                    Directory.CreateDirectory(parentPath);
                }
                if (string.IsNullOrWhiteSpace(name))
                {
                    ApplicationData.SerializeXmlWithPath(this, Path.Combine(parentPath,
                        ConfigurationName + ".xml"));
                }
                else
                {
                    ApplicationData.SerializeXmlWithPath(this, Path.Combine(parentPath,
                       name + ".xml"));
                }
            }
            catch (Exception ex)
            {
                // Any failure is shown to the user as an error message and not rethrown, so
                // callers cannot tell whether the file was written.
                ZenveFen.Revit.Extentions.Utilities.MessageBoxUtilities.ShowMessage(ex.Message, System.Windows.Forms.MessageBoxIcon.Error);
            }
        }

        /// <summary>
        /// Updates the first and second layers of the inner sheathing, then of the outer sheathing,
        /// against the static document; an exception skips all later updates and is swallowed.
        /// </summary>
        public void UpdateDivisionProfileInfo()
        {
            try
            {
                SheatingLayoutSettings.InnerSheathing.FirstLayer.UpdateTypeInfo(
                    GLOBAL_SETTINGS.DocumentStatic);
                SheatingLayoutSettings.InnerSheathing.SecondLayer.UpdateTypeInfo(
                    GLOBAL_SETTINGS.DocumentStatic);
                SheatingLayoutSettings.OuterSheathing.FirstLayer.UpdateTypeInfo(
                    GLOBAL_SETTINGS.DocumentStatic);
                SheatingLayoutSettings.OuterSheathing.SecondLayer.UpdateTypeInfo(
                    GLOBAL_SETTINGS.DocumentStatic);
            }
            catch
            {
            }
        }

        /// <summary>
        /// Reads name + ".xml" from the same folder that Persist writes to.
        /// </summary>
        internal static SheathingConfigurationVM Get(string name)
        {
            try
            {
                return ApplicationData.DeserializeXmlFromPath(
                    typeof(SheathingConfigurationVM),
                    Path.Combine(GLOBAL_PARAMETERS.GetSplitSheathingPartsConfigPath(),
                     name + ".xml"), false)
                          as SheathingConfigurationVM;
            }
            catch
            {
            }
            // Reached when deserialization throws; the as cast also yields null if the file does
            // not hold this type.
            return null;
        }
        #endregion Public Methods
    }
}
