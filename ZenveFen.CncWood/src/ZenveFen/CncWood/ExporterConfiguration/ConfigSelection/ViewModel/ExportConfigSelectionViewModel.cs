/*
 * View model for choosing one export configuration stored by ExportConfigRepository, with the
 * result reported through VmResult. The constructor builds the commands and the repository but
 * loads nothing. Configurations are read only when the shower calls ViewLoaded after the window
 * appears. If the repository is empty, a message is shown and the view closes with false. OK saves
 * the chosen name as the repository default and closes with Ok. The by-parameter command closes
 * with SelectConfigByParameter and does not change the default.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Ac;
using Ac.Mui;
using ZenveFen.CommonControls.UI.RepositoriesUI.RepositoryManager.ViewModels;
using ZenveFen.ElementExtentions;
using ZenveFen.ElementExtentions.StorageClasses.CNC.DataClasses;
using ZenveFen.Revit.Extentions.Utilities;
using ZenveFen.Revit.WPFStyles.Base;
using ZenveFen.Repository.Common;

namespace ZenveFen.CncWood.ExporterConfiguration.ConfigSelection.ViewModel
{
    public class ExportConfigSelectionViewModel : ViewModelBaseWithUIValidation,
        IConfigurationSelectionViewModel<ExportConfiguration>
    {
        #region Свойства

        /// <summary>
        /// РЕВИТНЫЙ ДОКУМЕНТ
        /// </summary>
        /// <seealso cref="PropertyInfo" />/>
        public DocumentContainer DocH
        {
            get { return _docH; }
            set
            {
                SetProperty(ref _docH, value);
            }
        }

        /// <summary>
        /// Видна ли кнопка по применения конфигурации по параметрам 
        /// </summary>
        public bool ByConfigBtVisible
        {
            get { return _byConfigBtVisible; }
            set
            {
                SetProperty(ref _byConfigBtVisible, value);
            }
        }

        /// <summary>
        /// Доступна ли кнопка по применения конфигурации по параметрам 
        /// </summary>
        public bool ByConfigBtEnabled
        {
            get { return _byConfigBtEnabled; }
            set
            {
                SetProperty(ref _byConfigBtEnabled, value);
            }
        }

        /// <summary>
        /// <see cref="PropertyInfo"/>
        /// </summary>
        public List<ExportConfiguration> AvailableConfigurations
        {
            get { return _availableConfigurations; }
            set
            {
                SetProperty(ref _availableConfigurations, value);
            }
        }

        /// <summary>
        /// Текущая конфигурация
        /// </summary>
        public ExportConfiguration CurrentConfig
        {
            // When no configuration has been set, the getter falls back to the first available
            // one. It returns null when the list is null or empty. The assignment inside the
            // getter raises no change notification.
            get { return _currentConfig ?? (_currentConfig = AvailableConfigurations?.FirstOrDefault()); }
            set
            {
                SetProperty(ref _currentConfig, value);
            }
        }

        #region Команды и Действия
        /// <summary>
        /// Команда ОК
        /// </summary>
        public RelayCommandWithRS OkCommand { get; private set; }

        /// <summary>
        /// Команда отбора конфигурации в экземпляе
        /// </summary>
        public RelayCommandWithRS ByConfigParameterCommand { get; private set; }

        /// <summary>
        /// Команда закрыть
        /// </summary>
        public RelayCommandWithRS CloseCommand { get; private set; }

        #endregion
        #endregion



        #region Конструкторы

        public ExportConfigSelectionViewModel(DocumentContainer docH, bool byConfigBtVisible, bool byConfigBtEnabled)
        {
            _docH = docH;
            Initialize();
            // The repository is created after Initialize, which only builds commands and does not
            // touch it.
            _repository = new ExportConfigRepository(ExportConfigRepository.GetPath());
            // Visibility and enabled state of the by-parameter button come only from the caller.
            ByConfigBtVisible = byConfigBtVisible;
            ByConfigBtEnabled = byConfigBtEnabled;
        }

        #endregion
        #region Методы
        private void Initialize()
        {
            OkCommand = new RelayCommandWithRS(ExecuteOkCommand, CanExecuteOkCommand);
            ByConfigParameterCommand =
                new RelayCommandWithRS(ExecuteByConfigParameterCommandCommand, CanExecuteByConfigParameterCommandCommand);

            CloseCommand = new RelayCommandWithRS(ExecuteCloseCommand);
        }

        private void OkCommand_CanExecuteChanged(object sender, EventArgs e)
        {
            CanExecuteOkCommand(null);
        }

        public override void ViewLoaded()
        {
            LoadConfigs();
        }
        #region LoadDocument

        private void LoadConfigs()
        {
            var configurations = _repository.GetConfigBaseInfo();
            // Emptiness is tested on _repository.Configurations, not on the list returned above.
            // The message key depends on Core.SawType: LLCFixed gets one key, every other type
            // gets the general one.
            if (!_repository.Configurations.Any())
            {
                MessageBoxUtilities.ShowMessage(Localization.GetString(Core.SawType == CncType.LLCFixed ? "messagePleaseSelectParameters" : "messagePleaseSelectParametersGeneral"), System.Windows.Forms.MessageBoxIcon.Asterisk, true);
                // Returning here leaves AvailableConfigurations unset.
                CloseView(false);
                return;
            }
        
            AvailableConfigurations = configurations;
            // If there is no stored default, CurrentConfig is set to null. The getter then yields
            // the first entry of AvailableConfigurations.
            CurrentConfig = _repository.GetDefaultConfig()?.Item;
        }
        #endregion

        #region GenerateCmdCommand
        private bool CanExecuteOkCommand(object obj)
        {
            // OK is enabled only while _uiErrors is empty.
            return !_uiErrors.Any();
        }

        private void ExecuteOkCommand(object obj)
        {
            // VmResult is set before the save, so an exception while saving is discarded and the
            // dialog still closes with Ok.
            VmResult = ViewModelResult.Ok;
            try
            {
                _repository.DefaultConfigInfo.ConfigurationName = CurrentConfig.ConfigurationName;
                _repository.DefaultConfigInfo.Persist();
            }
            catch
            {
            }
            CloseView(true);
        }
        #endregion
        private bool CanExecuteByConfigParameterCommandCommand(object obj)
        {
            return !_uiErrors.Any();
        }

        private void ExecuteByConfigParameterCommandCommand(object obj)
        {
            // The caller receives this result instead of a chosen configuration, and the stored
            // default is left as it was.
            VmResult = ViewModelResult.SelectConfigByParameter;
            CloseView(true);
        }


        #region EnvelopeCommand
        private bool CanExecuteResetCounterCommand(object obj)
        {
            return !_uiErrors.Any();
        }
        #endregion


        #region CloseCommand

        private void ExecuteCloseCommand(object obj)
        {
            // The view closes with false and VmResult is not changed.
            CloseView(false);
        }

        #endregion
        #endregion


        #region Поля

        private DocumentContainer _docH;
        private bool _byConfigBtVisible;
        private bool _byConfigBtEnabled;

        #endregion

        /// <summary>
        /// The explicit interface event forwards to the class's own Close event, so the shower's
        /// subscription lands on the same event.
        /// </summary>
        event Action<bool> IConfigurationSelectionViewModel<ExportConfiguration>.Close { add { Close += value; } remove { Close -= value; } }
        /// <summary>
        /// The shower calls this from its Closing handler with true. It forwards to the class's
        /// CloseView.
        /// </summary>
        void IConfigurationSelectionViewModel<ExportConfiguration>.CloseView(bool result)
        {
            CloseView(result);
        }

        private ExportConfigRepository _repository;
        private ExportConfiguration _currentConfig;
        private List<ExportConfiguration> _availableConfigurations;
    }
}
