/*
 * Holds one named set of part and sheathing settings, each group starting as a fresh instance, and
 * stores it as an XML file named after the configuration in the split-parts configuration folder.
 * ShowPartConfigurationWindow opens the configuration window for this type and turns its dialog
 * result into a Revit command result. InitDisplayAttributes fills in the captions and image keys
 * the settings groups show. Persist refreshes layout type information from the static document and
 * then serializes the object. Get reads a stored file back by name and returns null when that
 * fails.
 */
using Ac.Mui;
using ZenveFen.Repository.Configuration;
using ZenveFen.Repository.Configuration.Interfaces;
using System;
using System.ComponentModel;
using System.IO;
using Autodesk.Revit.DB;
using ZenveFen.Revit.FramingExtensions4D.Forms.PartConfiguration.VM.SheetingDimensions;
using ZenveFen.Utilities.AppDomainUtils;
using Autodesk.Revit.UI;
using ZenveFen.Revit.FramingExtensions4D.Frame.Layers;
using System.Xml.Serialization;
using ZenveFen.Revit.FramingExtensions4D.Forms.PartConfiguration.Model;
using ZenveFen.SplitExtentions.View;
using ZenveFen.Revit.FramingExtensions4D.Forms.PartConfiguration.VM;
using ZenveFen.Revit.FramingExtensions4D.Forms.PartConfiguration.View;
using ZenveFen.Revit.FramingExtensions4D.Classes.Parts.PartAnalysis.CncNailing;

namespace ZenveFen.Revit.FramingExtensions4D.Forms.PartConfiguration.VM
{
    public class PartConfigurationVM : INotifyPropertyChanged, IXmlConfiguration, IConfiguration, IXmlConfigurationWithPersistance<PartConfigurationVM>, IConfigurationName
    {
        /// <summary>
        /// XmlIgnore keeps this field out of the XML, so Persist does not save it and an instance
        /// loaded by Get holds only the field's default.
        /// </summary>
        [XmlIgnore] public FrameLayerType Flt;
        public SheatingDimensions SheatingDimensionSettings { get; set; } = new SheatingDimensions();
        public SheathingLayout SheatingLayoutSettings { get; set; } = new SheathingLayout();
        public SingleLayerCornerConnectionSet LConnectionSettings { get; set; } = new SingleLayerCornerConnectionSet();
        public SingleLayerCornerConnectionSet VConnectionSettings { get; set; } = new SingleLayerCornerConnectionSet();
        public SingleLayerCornerConnectionSettings TConnectionSettings { get; set; } = new SingleLayerCornerConnectionSettings();
        public SingleLayerFreeEndConnectionSet FreeEndConnectionSettings { get; set; } = new SingleLayerFreeEndConnectionSet();
        public SheathingOpeningOffset AdditionalOpeningOffsets { get; set; } = new SheathingOpeningOffset();
        public SplitSettingViewModel SplitSettings { get; set; } = new SplitSettingViewModel();
        public SheathingMarks SheatingMarkSettings { get; set; } = new SheathingMarks();
        public SheathingQualityMarks SheathingQualityMarkSettings { get; set; } = new SheathingQualityMarks();
        public CncNailingConfiguration CncNailingSettings { get; set; } = CncNailingConfiguration.InitNew();

        /// <summary>
        /// Each new instance gets a fresh GUID string. The public property is serialized, so on
        /// load the stored value replaces the freshly generated one.
        /// </summary>
        private string _GUID = Guid.NewGuid().ToString();
        public string GUID
        {
            get => _GUID;
            set => _GUID = value;
        }

        private string _configurationName = "";
        private bool _IsPedefinedConfig;

        public string ConfigurationName
        {
            get { return _configurationName; }
            set { _configurationName = value; }
        }

        public bool IsPedefinedConfig
        {
            get { return _IsPedefinedConfig; }
            set { this._IsPedefinedConfig = value; }
        }

        public event PropertyChangedEventHandler PropertyChanged;

        public PartConfigurationVM()
        {
        }

        public static Result ShowPartConfigurationWindow(UIApplication uiApp)
        {
            bool? result = TMainWindow2PartOrSheathingConfigurationShower.ShowForm<PartConfigurationVM>(uiApp, null, true);
            // Only a true dialog result gives Succeeded. Both false and null, meaning the window
            // returned no result, give Cancelled.
            return result.HasValue && result.Value ? Result.Succeeded : Result.Cancelled;
        }

        public void InitDisplayAttributes()
        {
            SheatingDimensionSettings.InitDisplayAttributes(true);

            LConnectionSettings.InitDisplayAttributes(false);

            VConnectionSettings.InitDisplayAttributes(true);

            FreeEndConnectionSettings.InitDisplayAttributes();

            TConnectionSettings.InitDisplayAttributes(false);
            // The T connection reuses the L-connection layer settings object. Its caption and
            // image key are assigned after InitDisplayAttributes, so these are the values that
            // remain.
            TConnectionSettings.LConnectionLayerSettings.DisplayName = Localization.GetString("globalCaptionTConnectedWall");
            TConnectionSettings.LConnectionLayerSettings.DisplayImage = "T1";

            SheatingLayoutSettings.DisplayName = Localization.GetString("globalCaptionPartLayout");
            SheatingLayoutSettings.DisplayImage = "I1";
            // Both caption groups are replaced with new objects on every call. The image keys are
            // set on the new objects, so any earlier group instances are discarded.
            SheatingLayoutSettings.AttachFreelyUiGroup = new UiGroupCaption();
            SheatingLayoutSettings.AttachToStudsUiGroup = new UiGroupCaption();
            SheatingLayoutSettings.AttachToStudsUiGroup.DisplayImage = "AttachToStud";
            SheatingLayoutSettings.AttachFreelyUiGroup.DisplayImage = "FreeSplit";

            SheatingMarkSettings.DisplayName = Localization.GetString("globalCaptionSheathingMark");
            SheatingMarkSettings.DisplayImage = "I1";

            AdditionalOpeningOffsets.DisplayName = Localization.GetString("globalCaptionOpening");
            AdditionalOpeningOffsets.DisplayImage = "I1";
        }

        /// <summary>
        /// Saves under the given name, or under ConfigurationName when the name is null, empty or
        /// whitespace. The folder is created if needed. A failure is shown to the user and not
        /// thrown to the caller.
        /// </summary>
        public void Persist(string name = "")
        {
            try
            {
                // This runs first so the saved file carries layout type information from the
                // current document. Any failure there is swallowed, so saving still goes ahead.
                UpdateDivisionProfileInfo();

                var path = GLOBAL_PARAMETERS.GetSplitPartsConfigPath();
                // The folder is created on demand so the first save does not fail on a missing
                // directory.
                if (!Directory.Exists(path))
                {
                    Directory.CreateDirectory(path);
                }

                // For example, name "Wall A" writes "Wall A.xml" in the config folder. A name of "
                // " falls back to ConfigurationName, so the file is "<ConfigurationName>.xml".
                if (string.IsNullOrWhiteSpace(name))
                {
                    ApplicationData.SerializeXmlWithPath(this, Path.Combine(path, ConfigurationName + ".xml"));
                }
                else
                {
                    ApplicationData.SerializeXmlWithPath(this, Path.Combine(path, name + ".xml"));
                }
            }
            catch (Exception ex)
            {
                // The error is only shown in a message box. The caller gets no exception or return
                // value, so it cannot tell whether the save worked.
                ZenveFen.Revit.Extentions.Utilities.MessageBoxUtilities.ShowMessage(ex.Message, System.Windows.Forms.MessageBoxIcon.Error);
            }
        }

        public void UpdateDivisionProfileInfo()
        {
            try
            {
                // Any exception from the update, whatever its cause, is discarded and the method
                // returns normally.
                SheatingLayoutSettings.UpdateTypeInfo(GLOBAL_SETTINGS.DocumentStatic);
            }
            catch
            {
            }
        }

        internal static PartConfigurationVM Get(string name)
        {
            try
            {
                // The file name is built exactly as Persist builds it, so a name saved there loads
                // here. The as cast yields null if the file holds a different type.
                return ApplicationData.DeserializeXmlFromPath(typeof(PartConfigurationVM),
                    Path.Combine(GLOBAL_PARAMETERS.GetSplitPartsConfigPath(), name + ".xml"), false) as PartConfigurationVM;
            }
            catch
            {
            }

            // Reached after any exception, such as a missing file or unreadable XML, so callers
            // must check for null.
            return null;
        }
    }
}
