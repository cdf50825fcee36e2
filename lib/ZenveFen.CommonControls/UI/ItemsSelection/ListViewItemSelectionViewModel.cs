using System.Collections.Generic;
using System.Linq;
using ZenveFen.Common.Model;

namespace ZenveFen.CommonControls.UI.ItemsSelection
{
    /// <summary>
    /// The items of a list with the ones selected, for a list view: those not selected are
    /// available to be chosen.
    /// </summary>
    public class ListViewItemSelectionViewModel<T>
    {
        public ListViewItemSelectionViewModel(List<DisplayModel<T>> allItems, List<DisplayModel<T>> selectedItems)
        {
            SelectedItems = selectedItems ?? new List<DisplayModel<T>>();
            AvailableItems = (allItems ?? new List<DisplayModel<T>>()).Where(item => !SelectedItems.Contains(item)).ToList();
        }

        public List<DisplayModel<T>> AvailableItems { get; }

        public List<DisplayModel<T>> SelectedItems { get; }
    }
}
