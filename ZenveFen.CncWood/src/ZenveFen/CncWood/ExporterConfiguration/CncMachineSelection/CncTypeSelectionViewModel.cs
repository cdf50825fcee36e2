/*
 * Binds a CncSelectedMachine to a choice among a fixed list of nine CncType values. The CncMachine
 * property reads from the wrapped settings and writes through to them. The constructor normalizes
 * the stored machine to a listed value, defaulting to Custom.
 */
using System.Collections.Generic;
using System.Linq;
using ZenveFen.ElementExtentions.StorageClasses.CNC.DataClasses;
using ZenveFen.Revit.WPFStyles.Base;

namespace ZenveFen.CncWood.ExporterConfiguration.CncMachineSelection
{
    public class CncTypeSelectionViewModel : ViewModelBase
    {
        private  CncSelectedMachine _cncMachineSettings = new();
        private  CncType _cncMachine = CncType.Custom;
        public CncSelectedMachine CncMachineSettings
        {
            get => _cncMachineSettings;
            set => SetProperty( ref _cncMachineSettings, value);
        }
        public CncType CncMachine
        {
            // The getter reads from the wrapped settings rather than from _cncMachine. That field
            // serves only SetProperty's change notification, while the setter updates both.
            get => CncMachineSettings.CncMachine;
            set 
            {
                SetProperty(ref _cncMachine, value);
                CncMachineSettings.CncMachine = value;
            }

            
        }

        private List<CncType> _availableMachines;
        public List<CncType> AvailableCncMachines {
            get => _availableMachines;
            set => SetProperty(ref _availableMachines, value);
        }

        public CncTypeSelectionViewModel(CncSelectedMachine cncMachineSettings)
        {
            AvailableCncMachines = new List<CncType>() { CncType.Custom, CncType.XL7, CncType.Quattro, CncType.Max3E, CncType.Max3,
                CncType.Max4, CncType.Muniz5Axis, CncType.XL7Gd75, CncType.APRXL7 };
            // The settings object is kept by reference, so choices made through CncMachine change
            // the caller's object directly.
            CncMachineSettings           = cncMachineSettings;

            // A listed machine is assigned again, which writes it back. An unlisted value is
            // replaced with the first entry, Custom, and that is written into the settings.
            if (AvailableCncMachines.Any(m => m == cncMachineSettings.CncMachine))
            {
                CncMachine = AvailableCncMachines.Find(m => m == cncMachineSettings.CncMachine);
                return;
            }
            CncMachine = AvailableCncMachines.FirstOrDefault();
        }
    }
}
