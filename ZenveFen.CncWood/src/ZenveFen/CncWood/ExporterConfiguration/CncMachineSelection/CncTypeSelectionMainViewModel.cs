/*
 * Drives the CNC machine type dialog. Settings are loaded from the injected repository only when
 * the view reports ViewLoaded, and are wrapped in a CncTypeSelectionViewModel for binding. OK
 * copies the edited machine settings into a new CncTypeSelectionSettings, saves it, and closes the
 * view with true. Close closes with false and saves nothing.
 */
using System;
using System.Linq;
using ZenveFen.Repository.Repositories.Interfaces;
using ZenveFen.Revit.WPFStyles.Base;

namespace ZenveFen.CncWood.ExporterConfiguration.CncMachineSelection
{
    public class CncTypeSelectionMainViewModel : ViewModelBaseWithUIValidation
    {
        private CncTypeSelectionViewModel _cncTypeSelectionModel;
        private IRepository<CncTypeSelectionSettings> SettingsRep { get; set; }

        public CncTypeSelectionViewModel CncTypeSelectionModel
        {
            get => _cncTypeSelectionModel;
            set => SetProperty(ref _cncTypeSelectionModel, value);
        }



        //commands
        public RelayCommandWithRS OkCommand { get; private set; }
        public RelayCommandWithRS CloseCommand { get; private set; }

        public CncTypeSelectionMainViewModel(IRepository<CncTypeSelectionSettings>settingsRep
            )
        {
            SettingsRep = settingsRep;

            Initialize();
        }

        private void Initialize()
        {
            OkCommand                 =  new RelayCommandWithRS(ExecuteOkCommand, CanExecuteOkCommand);
            CloseCommand              =  new RelayCommandWithRS(ExecuteCloseCommand);
            
        }

        private void OkCommand_CanExecuteChanged(object sender, EventArgs e)
        {
            CanExecuteOkCommand(null);
        }


        public override void ViewLoaded()
        {
            LoadSettings();
        }

        private void LoadSettings()
        {
            // CncTypeSelectionModel stays null until this runs. CollectAndSaveSettings reads it,
            // so the OK path depends on the view having loaded first.
            CncTypeSelectionSettings settings = SettingsRep.Load();
            CncTypeSelectionModel     = new CncTypeSelectionViewModel(settings.CncMachineSettings);
            
        }

        private bool CanExecuteOkCommand(object obj)
        {
            // OK stays disabled while any validation error is present.
            if (_uiErrors.Any()) return false;


            return true;
        }

        private void ExecuteOkCommand(object obj)
        {
            // Saving happens before the view closes, so the settings are stored even though the
            // dialog result is reported afterward.
            CollectAndSaveSettings();
            CloseView(true);
        }

        private void CollectAndSaveSettings()
        {
            // Only CncMachineSettings is set on the new object. Any other members keep their
            // defaults in what is passed to Save.
            var settings = new CncTypeSelectionSettings();
            settings.CncMachineSettings = CncTypeSelectionModel.CncMachineSettings;
            SettingsRep.Save(settings);
        }

        private void ExecuteCloseCommand(object obj)
        {
            CloseView(false);
        }
    }
}
