using System.Collections.Generic;
using System.ComponentModel;
using ZenveFen.Common.Model;

namespace ZenveFen.CommonControls.UI.ItemsSelection
{
    /// <summary>
    /// A combo box of values shown by their display names: the items offered and the one chosen.
    /// </summary>
    public class ComboBoxViewModel<T> : INotifyPropertyChanged
    {
        private DisplayModel<T> _selectedItem;

        public ComboBoxViewModel(List<DisplayModel<T>> items, DisplayModel<T> selectedItem)
        {
            Items = items ?? new List<DisplayModel<T>>();
            _selectedItem = selectedItem;
        }

        public event PropertyChangedEventHandler PropertyChanged;

        public List<DisplayModel<T>> Items { get; }

        public DisplayModel<T> SelectedItem
        {
            get => _selectedItem;
            set
            {
                _selectedItem = value;
                PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(nameof(SelectedItem)));
            }
        }
    }
}
