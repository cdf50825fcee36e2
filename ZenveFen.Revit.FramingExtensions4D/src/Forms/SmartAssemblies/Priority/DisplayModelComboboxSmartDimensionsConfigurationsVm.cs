using System;
using ZenveFen.CommonControls.UI.DisplayModel;
using ZenveFen.Repository.Configuration;

namespace ZenveFen.Revit.FramingExtensions4D.Forms.SmartAssemblies.Priority
{
    /// <summary>
    /// The smart dimensions configuration chosen for assembly views, and whether one is used. A
    /// change of either is handed to the callback; the smart dimensions item of the priority list
    /// switching on or off switches its use.
    /// </summary>
    public class DisplayModelComboboxSmartDimensionsConfigurationsVm : ComboBoxVm<ConfigurationNameAndGuid>
    {
        private bool _useSmartDimensionCofiguration;

        public Action<DisplayModelComboboxSmartDimensionsConfigurationsVm> _currentItemChangedCallback;

        public bool UseSmartDimensionCofiguration
        {
            get => _useSmartDimensionCofiguration;
            set
            {
                if (SetProperty(ref _useSmartDimensionCofiguration, value))
                    _currentItemChangedCallback?.Invoke(this);
            }
        }

        public override ConfigurationNameAndGuid CurrentItem
        {
            get => base.CurrentItem;
            set
            {
                base.CurrentItem = value;
                _currentItemChangedCallback?.Invoke(this);
            }
        }

        public void PriorityItemSmartDimensionsOnOffChanged(bool onOff)
        {
            UseSmartDimensionCofiguration = onOff;
        }
    }
}
