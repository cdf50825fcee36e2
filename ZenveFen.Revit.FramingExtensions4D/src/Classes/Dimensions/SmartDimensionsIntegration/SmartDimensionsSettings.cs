using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Xml.Serialization;
using ZenveFen.Common.Model;
using ZenveFen.Repository.Configuration;
using ZenveFen.Revit.FramingExtensions4D.Forms.SmartAssemblies.Priority;

namespace ZenveFen.Revit.FramingExtensions4D.Classes.Dimensions.SmartDimensionsIntegration
{
    /// <summary>
    /// Whether the details of an assembly view are dimensioned by a smart dimensions
    /// configuration, which one (by name and id), and whether precast concrete counts as concrete.
    /// </summary>
    public class SmartDimensionsSettings
    {
        public bool UseSmartDimensionCofiguration
        {
            get => DimensionsComboboxVm.UseSmartDimensionCofiguration;
            set => DimensionsComboboxVm.UseSmartDimensionCofiguration = value;
        }

        public ConfigurationNameAndGuid Configuration
        {
            get => DimensionsComboboxVm.CurrentItem;
            set => DimensionsComboboxVm.CurrentItem = value;
        }

        public bool IncludePrecastConcreateToConreate { get; set; }

        /// <summary>
        /// The choice as the window's combo box edits it.
        /// </summary>
        [XmlIgnore]
        public DisplayModelComboboxSmartDimensionsConfigurationsVm DimensionsComboboxVm { get; } = new DisplayModelComboboxSmartDimensionsConfigurationsVm();

        /// <summary>
        /// Offers the given configurations; the one kept is found among them by its id.
        /// </summary>
        public void SetAllTemplates(List<DisplayModel<ConfigurationNameAndGuid>> configurations)
        {
            DimensionsComboboxVm.AvailableItems = new ObservableCollection<DisplayModel<ConfigurationNameAndGuid>>(configurations ?? new List<DisplayModel<ConfigurationNameAndGuid>>());
            var kept = DimensionsComboboxVm.AvailableItems.FirstOrDefault(x => x.Value?.GUID == Configuration?.GUID);
            if (kept != null)
                Configuration = kept.Value;
        }
    }
}
