/*
 * View model for picking the element marking configuration that belongs to one export
 * configuration, and for opening the advanced marking editor. Its repository path is derived from
 * the parent configuration's directory. Reload fills AvailableConfigurations, creating and
 * persisting a predefined "Default Configuration" when the repository holds none. It then selects
 * the stored default, matched by GUID, or otherwise the first entry. Each non-null assignment to
 * CurrentConfig writes that configuration's name back as the repository default, so both a UI
 * selection and Reload persist it. After the editor form is shown, the list is reloaded with a
 * forced repository re-read.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using Ac;
using Ac.Mui;
using ZenveFen.CncWood.BuisnessLogic.Providers;
using ZenveFen.CncWood.Commands;
using ZenveFen.ElementExtentions;
using ZenveFen.ElementExtentions.StorageClasses.CNC.DataClasses;
using ZenveFen.Revit.FramingExtensions4D.Classes.CNC.MarkingConfig;
using ZenveFen.Revit.FramingExtensions4D.Forms;
using ZenveFen.Revit.WPFStyles.Base;
using ZenveFen.Repository.Common;
using Autodesk.Revit.DB;

namespace ZenveFen.CncWood.ExporterConfiguration.ElementMarking
{
    public class ElementMarkingConfigSelectionViewModel : ViewModelBaseWithUIValidation
    {
        /// <summary>
        /// <see cref="PropertyInfo"/> <see cref="RelayCommandWithRS"/>
        /// </summary>
        public RelayCommandWithRS EditConfigCommand { get; private set; }
        /// <summary>
        /// <see cref="PropertyInfo"/> <see cref="ObservableCollection{MarkingConfigVM}"/>
        /// </summary>
        public ObservableCollection<MarkingConfigVM> AvailableConfigurations
        {
            get { return _availableConfigurations; }
            set
            {
                SetProperty(ref _availableConfigurations, value);
            }
        }

        /// <summary>
        /// <see cref="PropertyInfo"/> <see cref="MarkingConfigVM"/>
        /// </summary>
        public MarkingConfigVM CurrentConfig
        {
            get
            {
                // The first entry is used when nothing is selected. The result is null when the
                // list is null or empty.
                if (_currentConfig == null)
                    _currentConfig = AvailableConfigurations?.FirstOrDefault();
                return _currentConfig;
            }
            set
            {
                SetProperty(ref _currentConfig, value);
                // Persisting on every non-null set includes the set made inside Reload, so loading
                // alone rewrites the default info. Errors are ignored in PersistCurrentConfig.
                if (_currentConfig != null)
                    PersistCurrentConfig();
            }
        }


        private DocumentContainer _docH;
        private ExportConfiguration _parentConfig;


        private MarkingConfigRepository _repository;
        private MarkingConfigVM _currentConfig;
        private ObservableCollection<MarkingConfigVM> _availableConfigurations;

        public ElementMarkingConfigSelectionViewModel(DocumentContainer docH, ExportConfiguration parentConfig)
        {
            _docH = docH;
            _parentConfig = parentConfig;
            var path = MarkingConfigVM.GetPath(parentConfig.GetDirectoryByConfigName());
            _repository = new MarkingConfigRepository(path);
            // The constructor passes false, so the repository is not re-read. Only the edit
            // command forces ReLoad.
            Reload(false);
            EditConfigCommand = new RelayCommandWithRS(ExecuteEditConfigCommand, CanExecuteEditConfigCommand);
        }


        private void Reload(bool reload)
        {
            // The list is null while loading, and stays null if a later step throws.
            AvailableConfigurations = null;
            if (reload)
                _repository.ReLoad();
            List<MarkingConfigVM> availableConfigurations = _repository.GetConfigBaseInfo();
            // The check is on _repository.Configurations. The created default is persisted to
            // _repository.Path and added only to the local list, without re-reading the
            // repository.
            if (!_repository.Configurations.Any())
            {
                var defaultConfig = new MarkingConfigVM();
                defaultConfig.IsPedefinedConfig = true;
                defaultConfig.ConfigurationName = "Default Configuration";
                defaultConfig.Persist("Default Configuration", _repository.Path);
                availableConfigurations.Add(defaultConfig);
            }
            AvailableConfigurations = new ObservableCollection<MarkingConfigVM>(availableConfigurations);
            var defaultConfgigVm = _repository.GetDefaultConfig(reload)?.Item;
            // The stored default is matched by GUID. The instance taken from the list is selected,
            // not the repository's own object. For example, if the stored GUID belongs to a
            // configuration that is no longer listed, the first entry is selected instead.
            if (defaultConfgigVm != null && availableConfigurations.Any(mc => mc.GUID == defaultConfgigVm.GUID))
            {
                CurrentConfig = availableConfigurations.Find(mc => mc.GUID == defaultConfgigVm.GUID);
                return;
            }
            CurrentConfig = availableConfigurations.FirstOrDefault();
        }

        private bool CanExecuteEditConfigCommand(object obj)
        {
            // Editing is enabled only while _uiErrors is empty.
            return !_uiErrors.Any();
        }

        private void ExecuteEditConfigCommand(object obj)
        {
            // Any exception, whether from building or showing the editor or from Reload, is
            // discarded. The list may then be left null.
            try
            {
                var globalTreeVM = new MarkingConfigTreeWindowVM(MarkingConfigVM.GetConfig(),
                    ElementMarkingConfigSelectionView.GetMarkingConfigUiSettings(), null, null);
                globalTreeVM.RDOC = new WPF_DOC_HACk() {ProjectDocument = _docH.Doc};

                var availableFilters = new Dictionary<MarkingUiCategory, List<ZenveFen.Common.Filtering.Interfaces.IFilterBy<Element, Parameter, object>>>();

                // Rotex and Universal get CLT panel filters. Every other machine type gets frame
                // element filters.
                var filters = Core.SawType == CncType.Rotex
                              || Core.SawType == CncType.Universal ? FiltersProvider.CollectFrameCltPanelsAvailableFilters(_docH, true) : FiltersProvider.CollectFrameElementAvailableFilters(_docH, true);

                availableFilters.Add(MarkingUiCategory.HostFrame, filters);
                // Only Hundegger_BVX, WEINMANN_BTLx, WEINMANN_BTL and EasyFrame get detail filters. For the rest, the
                // Details key is still added but maps to null.
                var detailFilters = Core.SawType == CncType.Hundegger_BVX
                                    || Core.SawType == CncType.WEINMANN_BTLx
                                    || Core.SawType == CncType.WEINMANN_BTL
                                    || Core.SawType == CncType.EasyFrame ? FiltersProvider.CollectFrameDetailsAvailableFilters(_docH) : null;
                availableFilters.Add(MarkingUiCategory.StructuralFramingDetails, detailFilters);
                var namingPartsByCategories = new Dictionary<MarkingUiCategory, List<ZenveFen.BimCore.Models.Parameters.ParamInfo>>();
                // Naming parts are collected only for EasyFrame. Other machines pass an empty
                // dictionary, never null.
                if (Core.SawType == CncType.EasyFrame)
                    namingPartsByCategories = new MarkingConfigNamingPartsFiller(_docH).CollectNamingPartsByCategories();

                MarkingConfigTMainWindowShower.ShowForm(CurrentPackage.Component.DisplayName + ". " + Localization.GetString("cAdvancedConfiguration"),
                    globalTreeVM,
                    _docH,
                    cEHelp.GetHelpURL(),
                    ElementMarkingConfigSelectionView.GetMarkingConfigUiSettings(),
                    _parentConfig.GetDirectoryByConfigName(),
                    availableFilters,
                    namingPartsByCategories);
                // Runs after ShowForm returns. The forced re-read shows configurations changed in
                // the editor and reselects the stored default.
                Reload(true);
            }
            catch
            {
                // ignored
            }
        }

        private void PersistCurrentConfig()
        {
            try
            {
                // Only the configuration name is written as the default. Reload later matches the
                // loaded default by GUID.
                _repository.DefaultConfigInfo.ConfigurationName = CurrentConfig.ConfigurationName;
                _repository.DefaultConfigInfo.Persist();
            }
            catch
            {
                // ignored
            }
        }
    }

}
