/*
 * Wraps a ConfigurationGroupItem together with a selection flag and turns name and selection
 * changes into Prism events on a shared aggregator. One handler listens to both the wrapped item
 * and this wrapper. A Name change on the item and an IsSelected change on the wrapper each publish
 * their own event, and ConfigurationGroupVm subscribes to both.
 */
using System.ComponentModel;
using ZenveFen.Revit.FramingExtensions4D.Classes.Library;
using ZenveFen.Revit.FramingExtensions4D.Forms.SmartDetails.Model.Configurations;
using Prism.Events;

namespace ZenveFen.Revit.FramingExtensions4D.Forms.SmartDetails.VM.Tabs.ConfigurationGroup
{
    public class ConfigurationGroupItemVm : SelectItemModel<ConfigurationGroupItem>
    {
        private readonly IEventAggregator _eventAggregator;

        public ConfigurationGroupItemVm(ConfigurationGroupItem item, bool isSelected, IEventAggregator eventAggregator)
            : base(item, isSelected)
        {
            _eventAggregator = eventAggregator;
            item.PropertyChanged += ItemOnPropertyChanged;
            PropertyChanged += ItemOnPropertyChanged;
        }

        private void ItemOnPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if (e.PropertyName == nameof(Item.Name))
            {
                _eventAggregator.GetEvent<ConfigurationGroupItemNameChangedEvent>().Publish();

            }
            else if (e.PropertyName == nameof(IsSelected))
            {
                _eventAggregator.GetEvent<ConfigurationGroupItemIsSelectedChangedEvent>().Publish();
            }
        }

        /// <summary>
        /// Marks the row highlighted in the list, apart from IsSelected, which means assigned;
        /// Delete acts on this flag.
        /// </summary>
        public bool IsSelectedInUi { get; set; }

        public bool AllowToEditItem { get; set; } = true;
    }
}
