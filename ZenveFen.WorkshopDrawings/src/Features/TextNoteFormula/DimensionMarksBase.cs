/*
 * Runs a two-list picker: items move between AvailableItems and an ordered SelectedItems list
 * through four commands, each created on first read. Add moves the first available item flagged
 * IsSelected to the end of SelectedItems, and Remove sends the first selected item flagged
 * IsSelectedSelected back to AvailableItems. Move up and move down swap that first flagged item
 * with its neighbour, then put a fresh copy of the list in SelectedItems so a property-change
 * notification is raised. Each command's can-execute check reads the same flags, and every action
 * swallows exceptions and stops silently.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Windows;
using System.Windows.Input;
using System.Xml.Serialization;
using ZenveFen.Common;
using ZenveFen.CommonControls.Interfaces.Dimensions;
using ZenveFen.Revit.WPFStyles.Base;
using ZenveFen.Revit.WPFStyles.Collections;

namespace ZenveFen.WorkshopDrawings.Features.TextNoteFormula
{
    /// <summary>
    /// T supplies two separate flags: IsSelected marks a pick in the available list, and
    /// IsSelectedSelected marks a pick in the selected list.
    /// </summary>
    public class DimensionMarksBase<T> : INotifyPropertyChanged where T : INotifyPropertyChanged, ISelectableItemBetweenAvailableAndSelected
    {
        #region DriwText

        private ICommand _add;
        private ICommand _remove;
        private ICommand _moveDown;
        private ICommand _moveUp;

        private TrulyObservableCollection<T> _selectedItems = new TrulyObservableCollection<T>();

        [XmlIgnore]
        private TrulyObservableCollection<T> _availableItems = new TrulyObservableCollection<T>();

        [XmlIgnore]
        public TrulyObservableCollection<T> AvailableItems
        {
            get { return _availableItems; }
            set
            {
                _availableItems = value;
                OnPropertyChanged("AvailableItems");
            }
        }

        /// <summary>
        /// Unlike AvailableItems, this property has no XmlIgnore attribute, so it is the list
        /// XmlSerializer writes out.
        /// </summary>
        public TrulyObservableCollection<T> SelectedItems
        {
            get { return _selectedItems; }
            set
            {
                _selectedItems = value;
                OnPropertyChanged("SelectedItems");
            }
        }

        [XmlIgnore]
        public ICommand MoveDown
        {
            get {
                // The command is built on the first read and cached, and the setter can replace
                // it; its can-execute check disables moving once the flagged item is last.
                return _moveDown ?? (_moveDown = new RelayCommandWithRS(param => MoveItemDown(), param => IsAnySelectedForMoveDown()));
            }
            set { _moveDown = value; }
        }

        [XmlIgnore]
        public ICommand MoveUp
        {
            get {
                return _moveUp ?? (_moveUp = new RelayCommandWithRS(param => MoveItemUp(), param => IsAnySelectedForMoveUp()));
            }
            set { _moveUp = value; }
        }

        [XmlIgnore]
        public ICommand Add
        {
            get {
                return _add ?? (_add = new RelayCommandWithRS(param => AddItemToSelected(), param => IsAnySelectedInAvailable()));
            }
            set {
                _add = value;
            }
        }

        [XmlIgnore]
        public ICommand Remove
        {
            get { return _remove ?? (_remove = new RelayCommandWithRS(param => RemoveItemFromSelected(), param => IsAnySelectedInSelected())); }
            set {
                _remove = value;
            }
        }

        /// <summary>
        /// Only the first flagged item counts. With three items and the flagged one at index 2, 2
        /// &lt; 2 is false, so move-down is disabled; with nothing flagged it also returns false.
        /// </summary>
        private bool IsAnySelectedForMoveDown(object command = null) // selected same arguments as IsAnySelectedForMoveUp
        {
            try {
                var firstItem = SelectedItems.FirstOrDefault(x => x.IsSelectedSelected);
                if (firstItem != null)
                {
                    return (SelectedItems.IndexOf(firstItem) < SelectedItems.Count - 1);
                }
            }
            catch {
            }

            return false;
        }

        private bool IsAnySelectedForMoveUp(object command = null)
        {
            try {
                var firstItem = SelectedItems.FirstOrDefault(x => x.IsSelectedSelected);
                if (firstItem != null)
                {
                    // A flagged item at index 0 cannot move up.
                    return (SelectedItems.IndexOf(firstItem) != 0);
                }
            }
            catch {
            }

            return false;
        }

        private bool IsAnySelectedInAvailable(object command = null)
        {
            try {
                return AvailableItems.Any(x => x.IsSelected);
            }
            catch {
            }

            return false;
        }
        private bool IsAnySelectedInSelected(object command = null)
        {
            try {
                return SelectedItems.Any(x => x.IsSelectedSelected);
            }
            catch {
            }

            return false;
        }
        /// <summary>
        /// Only the first flagged item moves, and it is appended to the end of the selected order.
        /// IsSelected is cleared afterwards so the available-list flag does not stay set on the
        /// moved item.
        /// </summary>
        private void AddItemToSelected()
        {
            try {
                var item = AvailableItems.FirstOrDefault(x => x.IsSelected);
                if (item != null) {
                    SelectedItems.Add(item);
                    AvailableItems.Remove(item);
                    item.IsSelected = false;
                }
            }
            catch {
            }
        }

        /// <summary>
        /// The item goes to the end of AvailableItems, not back to its earlier position, and its
        /// IsSelectedSelected flag is left as it is.
        /// </summary>
        private void RemoveItemFromSelected()
        {
            try {
                var item = SelectedItems.FirstOrDefault(x => x.IsSelectedSelected);
                if (item != null) {
                    SelectedItems.Remove(item);
                    AvailableItems.Add(item);
                }
            }
            catch {
            }
        }

        private void MoveItemDown()
        {
            try {
                var item = SelectedItems.FirstOrDefault(x => x.IsSelectedSelected);
                if (item != null) {
                    // Swaps the item with the next one: [A,B,C] with B flagged gives [A,C,B]. If
                    // the item is last, reading indx + 1 throws before anything is written, and
                    // the catch leaves the list unchanged.
                    int indx = SelectedItems.IndexOf(item);
                    var temp = SelectedItems[indx];
                    SelectedItems[indx] = SelectedItems[indx + 1];
                    SelectedItems[indx + 1] = temp;
                    // The swap alone does not change the SelectedItems reference, so the list is
                    // copied and assigned through the setter, which raises PropertyChanged for
                    // SelectedItems.
                    var newList = new TrulyObservableCollection<T>();
                    foreach (var selectedItem in SelectedItems) {
                        newList.Add(selectedItem);
                    }
                    // This raises two notifications: the first with a null list, the second with
                    // the copy.
                    SelectedItems = null;
                    SelectedItems = newList;
                }
            }
            catch {
            }
        }

        private void MoveItemUp()
        {
            try {
                var item = SelectedItems.FirstOrDefault(x => x.IsSelectedSelected);
                if (item != null) {
                    int indx = SelectedItems.IndexOf(item);
                    var temp = SelectedItems[indx];
                    // At index 0, indx - 1 is -1 and the read throws before any write; the
                    // can-execute check normally blocks this case.
                    SelectedItems[indx] = SelectedItems[indx - 1];
                    SelectedItems[indx - 1] = temp;
                    var newList = new TrulyObservableCollection<T>();
                    foreach (var selectedItem in SelectedItems) {
                        newList.Add(selectedItem);
                    }
                    SelectedItems = null;
                    SelectedItems = newList;
                }
            }
            catch {
            }
        }

        public DimensionMarksBase()
        {
        }
        /// <summary>
        /// The flag is not used, so this constructor behaves the same as the parameterless one.
        /// </summary>
        public DimensionMarksBase(bool initWithOneItemSelected)
        {

        }

        public event PropertyChangedEventHandler PropertyChanged;

        protected void OnPropertyChanged(string name)
        {
            // Copying the handler to a local means a handler removed after the null check cannot
            // cause a null call.
            var handler = PropertyChanged;
            if (handler != null) {
                handler(this, new PropertyChangedEventArgs(name));
            }
        }

        #endregion
    }
}
