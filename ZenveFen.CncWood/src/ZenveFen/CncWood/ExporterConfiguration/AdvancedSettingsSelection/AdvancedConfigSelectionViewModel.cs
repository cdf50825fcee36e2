/*
 * Lets the user pick one advanced CNC configuration stored in the "CNC Configurations" folder
 * under the active configurations location, and records the pick in the parent
 * ExportConfiguration's LinkedAdvancedConfig. The constructor creates the repository for that
 * folder and calls Reload(false). The edit command saves the current name as the repository's
 * default, opens the advanced export configuration window, then calls Reload(true) to re-read the
 * repository and re-select. The CurrentConfig setter writes the chosen GUID and name to the
 * parent.
 */
using System.Linq;
using Ac.Mui;
using ZenveFen.ElementExtentions;
using ZenveFen.Repository.Configuration;
using ZenveFen.Revit.FramingExtensions4D.Classes.CNC.ExportConfig;
using ZenveFen.Revit.WPFStyles.Base;
using System.Collections.ObjectModel;
using System.IO;

namespace ZenveFen.CncWood.ExporterConfiguration.AdvancedSettingsSelection
{
    public class AdvancedConfigSelectionViewModel : ViewModelBaseWithUIValidation
    {
        private          DocumentContainer              _docH;
        private          ExportConfiguration            _parentConfig;
        private readonly AdvancedConfigRepository       _repository;
        private          AdvancedConfigVM               _currentConfig;
        private          ObservableCollection<AdvancedConfigVM> _availableConfigurations;
        private          string                         _pathToConfigs;

        public ObservableCollection<AdvancedConfigVM> AvailableConfigurations
        {
            get => _availableConfigurations;
            set => SetProperty(ref _availableConfigurations, value);
        }
        public AdvancedConfigVM CurrentConfig
        {
            // When nothing is selected yet, the getter caches the first available entry. It
            // assigns the field directly, so this fallback does not write to the parent settings.
            // The getter returns null while the list is null or empty.
            get => _currentConfig ??=  AvailableConfigurations?.FirstOrDefault();
            set
            {
                SetProperty(ref _currentConfig, value);
                // A null value leaves the parent untouched. A non-null value creates
                // LinkedAdvancedConfig if missing, then stores both the GUID and the name.
                if (_currentConfig != null)
                {
                    if (_parentConfig.LinkedAdvancedConfig == null)
                    {
                        _parentConfig.LinkedAdvancedConfig = new AdvancedConfigSettings();
                    }
                    _parentConfig.LinkedAdvancedConfig.SelectedConfigurationGUID = _currentConfig.GUID;
                    _parentConfig.LinkedAdvancedConfig.SelectedConfigurationName = _currentConfig.ConfigurationName;
                }
            }
        }

        public RelayCommandWithRS EditConfigCommand { get; private set; }

        public AdvancedConfigSelectionViewModel(DocumentContainer docH, ExportConfiguration parentConfig)
        {
            _docH         = docH;
            _parentConfig = parentConfig;
            _pathToConfigs = @Path.Combine(Core.GetActiveConfigurationsLocation(),@"CNC Configurations");
            _repository    = new AdvancedConfigRepository(_pathToConfigs);
            
            
            //initialize lists
            Reload(false);

            //commands
            EditConfigCommand        = new RelayCommandWithRS(ExecuteEditConfigCommand, CanExecuteEditConfigCommand);
        }

        
        private void Reload(bool reload)
        {
            // Bindings see a null list from here until the new collection is assigned below.
            AvailableConfigurations = null;
            if (reload) 
            {
                // Only after an edit does the repository re-read the default config info from disk
                // and reload. The first call works with the repository's existing state.
                _repository.DefaultConfigInfo =
                    DefaultConfigurationNameProvider.GetDefaultConfigInfo(_pathToConfigs);
                    
                _repository.ReLoad();
            }
            
            var configBaseInfos = _repository.GetConfigBaseInfo(false);

            var configurations = _repository.Configurations;
            // If the repository has a non-null but empty configuration list, a placeholder named
            // "-- Select Configuration --" is persisted under "SelectConfiguration" and added to
            // the offered list. A null list skips this step.
            if (configurations != null && !configurations.Any())
            {
                var selectConfig = new AdvancedConfigVM();
                selectConfig.ConfigurationName = "-- Select Configuration --";
                selectConfig.Persist("SelectConfiguration", _pathToConfigs);
                configBaseInfos.Add(selectConfig);
            }
            
            string defaultConfigName                                     = _repository.DefaultConfigInfo.ConfigurationName;
            AvailableConfigurations = new ObservableCollection<AdvancedConfigVM>(configBaseInfos);
            
            // If the parent's stored GUID matches no entry (including when LinkedAdvancedConfig is
            // null), the parent settings are reset. The entry named as the repository default is
            // then selected, or the first entry if none has that name. For example, a stored GUID
            // of a deleted configuration leads to the default being chosen.
            if (!AvailableConfigurations.Any(c => c.GUID == _parentConfig.LinkedAdvancedConfig?.SelectedConfigurationGUID))
            { 
                _parentConfig.LinkedAdvancedConfig = new AdvancedConfigSettings();
                var           defConfig            = configBaseInfos.Find(x => x.ConfigurationName == defaultConfigName);
                CurrentConfig = defConfig ?? AvailableConfigurations.FirstOrDefault();
            }
            else
            {
                // The GUID is known to exist here. After an edit, if the default name differs from
                // the stored name, the default-named entry is taken, so the name saved as default
                // before the window opened wins. Otherwise the entry with the stored GUID is kept.
                if(reload && (defaultConfigName != _parentConfig.LinkedAdvancedConfig.SelectedConfigurationName))
                    CurrentConfig = configBaseInfos.Find(x => x.ConfigurationName == defaultConfigName)
                                    ?? configBaseInfos.Find(c => c.GUID == _parentConfig.LinkedAdvancedConfig?.SelectedConfigurationGUID);
                else
                    CurrentConfig = configBaseInfos.Find(c => c.GUID == _parentConfig.LinkedAdvancedConfig?.SelectedConfigurationGUID);
            }
        }

        
        private bool CanExecuteEditConfigCommand(object obj)
        {

            // Editing is disabled while any UI validation error is present.
            if (_uiErrors.Any()) return false;
            return true;
        }
        private void ExecuteEditConfigCommand(object obj)
        {
            try
            {
                try
                {

                    // Any failure here, including a null current selection, is swallowed so that
                    // the window still opens.
                    _repository.DefaultConfigInfo.ConfigurationName = CurrentConfig.ConfigurationName;
                    _repository.DefaultConfigInfo.Persist();
                }
                catch
                {
                    // ignored
                }

                // Reload(true) runs only after the window call returns. Exceptions from either
                // call are swallowed.
                Core.ShowAdvancedExportConfigWindow(_docH);
                Reload(true);
            }
            catch
            {
                ;
            }
        }
    }

}
