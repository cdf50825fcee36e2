using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;

namespace ZenveFen.CommonControls.UI.ItemsSelection
{
    /// <summary>
    /// A combo box of Revit types: the types offered and the one chosen.
    /// </summary>
    public class ComboBoxRevitVM : INotifyPropertyChanged
    {
        private ComboBoxRevitItemModel _selectedItem;

        public ComboBoxRevitVM()
        {
        }

        /// <summary>Offers the given types (the same list) with the type of the given id chosen.</summary>
        public ComboBoxRevitVM(List<ComboBoxRevitItemModel> items, string selectedTypeUid)
        {
            Items = items ?? new List<ComboBoxRevitItemModel>();
            SetSelectedItem(selectedTypeUid);
        }

        public event PropertyChangedEventHandler PropertyChanged;

        public List<ComboBoxRevitItemModel> Items { get; set; } = new List<ComboBoxRevitItemModel>();

        public ComboBoxRevitItemModel SelectedItem
        {
            get => _selectedItem;
            set
            {
                _selectedItem = value;
                PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(nameof(SelectedItem)));
            }
        }

        /// <summary>Chooses the offered type with the given id; none when no type has it.</summary>
        public void SetSelectedItem(string typeUid)
        {
            SelectedItem = Items.FirstOrDefault(x => x.TypeUID == typeUid);
        }
    }
}
