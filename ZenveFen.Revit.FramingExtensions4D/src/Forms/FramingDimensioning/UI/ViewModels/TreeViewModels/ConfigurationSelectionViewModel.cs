using System.Collections.Generic;
using System.Collections.ObjectModel;
using ZenveFen.Common.ValueProviders.Interfaces;
using ZenveFen.Revit.FramingExtensions4D.Forms.FramingDimensioning.UI.ModelWrappers;

namespace ZenveFen.Revit.FramingExtensions4D.Forms.FramingDimensioning.UI.ViewModels.TreeViewModels
{
    /// <summary>
    /// The measure configurations to choose from, and the one selected.
    /// </summary>
    public class ConfigurationSelectionViewModel
    {
        public ObservableCollection<MeasureConfigurationWrapper> MeasureConfigurations { get; } = new ObservableCollection<MeasureConfigurationWrapper>();

        public MeasureConfigurationWrapper SelectedMeasureConfiguration { get; set; }

        /// <summary>
        /// Selects the configuration that the provider picks from the configurations; the
        /// selection stays when it picks none.
        /// </summary>
        public void ChangeInitialConfigProvider(IValueProvider<IEnumerable<MeasureConfigurationWrapper>, MeasureConfigurationWrapper> initialConfigProvider)
        {
            SelectedMeasureConfiguration = initialConfigProvider?.Provide(MeasureConfigurations) ?? SelectedMeasureConfiguration;
        }
    }
}
