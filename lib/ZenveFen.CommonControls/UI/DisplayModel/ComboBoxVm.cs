using System.Collections.ObjectModel;
using ZenveFen.Common.Model;
using ZenveFen.Revit.WPFStyles.Base;

namespace ZenveFen.CommonControls.UI.DisplayModel
{
    /// <summary>
    /// A combo box as a view model: the items it offers, each a label with the value it stands for,
    /// and the value chosen.
    /// </summary>
    public class ComboBoxVm<T> : BindableBase
    {
        private ObservableCollection<DisplayModel<T>> _availableItems = new ObservableCollection<DisplayModel<T>>();
        private T _currentItem;

        public ObservableCollection<DisplayModel<T>> AvailableItems
        {
            get => _availableItems;
            set => SetProperty(ref _availableItems, value);
        }

        public virtual T CurrentItem
        {
            get => _currentItem;
            set => SetProperty(ref _currentItem, value);
        }
    }
}
