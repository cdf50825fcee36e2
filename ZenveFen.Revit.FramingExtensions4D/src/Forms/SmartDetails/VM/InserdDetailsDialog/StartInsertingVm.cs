/*
 * View model for a detail-insertion dialog in Revit. It holds the selected elements, a
 * dimensioning configuration, a valid-element count, a warnings flag and a group-and-configuration
 * picker built from a settings repository over a path and the document. The EditType command runs
 * EditTypes, which calls the ShowConfigs callback and then rebuilds the picker from a new
 * repository, keeping the current group and selected configuration name. The picker, count and
 * warnings setters raise PropertyChanged so bound views refresh.
 */
using System;
using Autodesk.Revit.DB;
using System.ComponentModel;
using Ac.Mui;
using System.Windows.Input;
using ZenveFen.Revit.FramingExtensions4D.Classes.WorkShop;
using ZenveFen.Revit.FramingExtensions4D.Forms.SmartDetails.Model;
using ZenveFen.Revit.FramingExtensions4D.Forms.SmartDetails.Model.Configurations;
using ZenveFen.Revit.FramingExtensions4D.Forms.SmartDetails.Controllers;
using ZenveFen.Revit.WPFStyles.Base;
using ZenveFen.Repository.Configuration;

namespace ZenveFen.Revit.FramingExtensions4D.Forms.SmartDetails.VM.InserdDetailsDialog
{
    public class StartInsertingVm : INotifyPropertyChanged
    {
        private ICommand _editType;

        private int _validCount;
        private bool _showWarnings;
        private readonly Document _doc;
        private SmartDetailsFilterConfigurationsByGroupVm _groupsAndConfigurations;
        private DimensioningConfigItem _dimesnioningConfig = new DimensioningConfigItem();

        public SelectedElementsForInserting SelectedInfo { get; set; } = new SelectedElementsForInserting();

        /// <summary>
        /// Callback that receives the selected configuration name and true; while it is null,
        /// EditTypes does nothing.
        /// </summary>
        public Func<string, bool, SMResult> ShowConfigs;

        public DefaultConfigurationNameProvider DefaultConfigInfo { get; set; }

        public string InfoLabel { get; set; } = "";

        public StartInsertingVm(bool init, Document doc, string path, string defaultFilePath = "", ConfigurationGroupItem currentGroup = null, string activeGroupName = null)
        {
            _doc = doc;

            // With no current group, the picker is built around the active group name and the
            // constructor returns early. Otherwise the repository's default configuration name
            // becomes the initial selection.
            if (currentGroup == null)
            {
                _groupsAndConfigurations = new SmartDetailsFilterConfigurationsByGroupVm(new SettingsConfigurationRepository(path, doc), ConfigurationsGroupRepositoryWithNoneAndNotAssigned.GetRepository(), activeGroupName);
                return;
            }

            // Kept in a local so its DefaultConfigInfo can be read for the initial selection
            // passed below.
            var repository = new SettingsConfigurationRepository(path, doc);

            _groupsAndConfigurations = new SmartDetailsFilterConfigurationsByGroupVm(repository, ConfigurationsGroupRepositoryWithNoneAndNotAssigned.GetRepository(), null, currentGroup, repository.DefaultConfigInfo.ConfigurationName);

        }

        public DimensioningConfigItem DimesnioningConfig
        {
            get => _dimesnioningConfig;
            set => _dimesnioningConfig = value;
        }

        public SmartDetailsFilterConfigurationsByGroupVm GroupsAndConfigurations
        {
            get => _groupsAndConfigurations;
            set
            {
                _groupsAndConfigurations = value;
                OnPropertyChanged("GroupsAndConfigurations");
            }
        }

        public ICommand EditType
        {
            get
            {
                if (_editType == null)
                {
                    // Created on first read and cached in _editType. The can-execute predicate
                    // returns true, so the command is always enabled.
                    _editType = new RelayCommandWithRS(param =>
                    {
                        EditTypes();
                    }, param => true
                    );
                }
                return _editType;
            }
            set => _editType = value;
        }

        public int ValidCount
        {
            get => _validCount; 
            set
            {
                _validCount = value;
                OnPropertyChanged("ValidCount");
            }
        }

        /// <summary>
        /// The singular caption is used only when ValidCount is exactly 1. Both 0 and 2 give the
        /// plural caption.
        /// </summary>
        public string PluralElementValidCount => ValidCount == 1 ? Localization.GetString("globalCaptionElement", "element") : Localization.GetString("globalCaptionElements", "elements");


        public void EditTypes()
        {
            if (ShowConfigs != null)
            {
                SMResult result = ShowConfigs(GroupsAndConfigurations.SelectedConfigurationName, true);
                // CurrentGroup and SelectedConfigurationName are read from the old picker before
                // the setter replaces it. The new repository uses the path from
                // ConfigManagerSettings, and assigning through the property raises
                // PropertyChanged.
                GroupsAndConfigurations = new SmartDetailsFilterConfigurationsByGroupVm(
                    new SettingsConfigurationRepository(ConfigManagerSettings.GetConfigurationPath(), _doc),
                    ConfigurationsGroupRepositoryWithNoneAndNotAssigned.GetRepository(),
                    null, GroupsAndConfigurations.CurrentGroup, GroupsAndConfigurations.SelectedConfigurationName);
            }
        }

        public bool ShowWarnings
        {
            get => _showWarnings; 
            set
            {
                _showWarnings = value;
                OnPropertyChanged("ShowWarnings");
            }
        }

        public event PropertyChangedEventHandler PropertyChanged;

        protected void OnPropertyChanged(string name)
        {
            // Copies the handler to a local first, so a subscriber removed between the null check
            // and the call cannot cause a null reference.
            PropertyChangedEventHandler handler = PropertyChanged;
            handler?.Invoke(this, new PropertyChangedEventArgs(name));
        }
    }
}
