/*
 * Backs a two-list picker for composing detail view names from parameter items, with an available
 * list and an ordered selected list. Commands created lazily move the first flagged item between
 * the lists or shift it one place within the selected list, and each command's can-execute check
 * reads the same flags. Only the selected list and each item's parameter, prefix and suffix are
 * serialized. After loading, SynchronizeSelectedWithAvailabale must run so the available list
 * drops the parameter types already selected, or fills in a default selection when none was
 * loaded.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.ComponentModel;
using ZenveFen.Revit.WPFStyles.Base;

using ZenveFen.Revit.WPFStyles.ObservableCollections;
using ZenveFen.Revit.WPFStyles.Collections;
using System.Windows.Input;
using ZenveFen.Revit.FramingExtensions4D.Classes.Views.MakeshiftAssembly.Model;
using System.Xml.Serialization;
using ZenveFen.Revit.FramingExtensions4D.Forms.MarkupExtensions;

namespace ZenveFen.Revit.FramingExtensions4D.Classes.Views.MakeshiftAssembly.Model
{
    public class DetailViewNameModel : INotifyPropertyChanged
    {
        /// <summary>
        /// Ordered items that make up the name; their order is the order that MoveUp and MoveDown
        /// change.
        /// </summary>
        private TrulyObservableCollection<DetailViewNameParameterItem> _selectedItems;

        [XmlIgnoreAttribute]
        private TrulyObservableCollection<DetailViewNameParameterItem> _availableItems;
        private ICommand _add;
        private ICommand _remove;

        private ICommand _moveDown;
        private ICommand _moveUp;
        public TrulyObservableCollection<DetailViewNameParameterItem> SelectedItems
        {
            get { return _selectedItems; }
            set { _selectedItems = value; OnPropertyChanged("SelectedItems"); }
        }

        [XmlIgnoreAttribute]
        public TrulyObservableCollection<DetailViewNameParameterItem> AvailableItems
        {
            get { return _availableItems; }
            set { _availableItems = value; OnPropertyChanged("AvailableItems"); }
        }

        [XmlIgnoreAttribute]
        public ICommand MoveDown
        {
            // Created on first read and then reused; can execute only while a selected-list item
            // is flagged and is not last.
            get { if (_moveDown == null) _moveDown = new RelayCommandWithRS(param => MoveItemDown(), param => this.IsAnySelectedForMoveDown(null)); return _moveDown; }
            set { _moveDown = value; }
        }

        [XmlIgnoreAttribute]
        public ICommand MoveUp
        {
            // Can execute only while a selected-list item is flagged and is not first.
            get { if (_moveUp == null) _moveUp = new RelayCommandWithRS(param => MoveItemUp(), param => this.IsAnySelectedForMoveUp(null)); return _moveUp; }
            set { _moveUp = value; }
        }

        [XmlIgnoreAttribute]
        public ICommand Add
        {
            // Enabled by the IsSelected flag on available items, not by IsSelectedSelected.
            get { if (_add == null) _add = new RelayCommandWithRS(param => AddItemToSelected(), param => this.IsAnySelectedInAvailable(null)); return _add; }
            set { _add = value; }
        }
        [XmlIgnoreAttribute]
        public ICommand Remove
        {
            get { if (_remove == null) _remove = new RelayCommandWithRS(param => RemoveItemFromSelected(), param => this.IsAnySelectedInSelected(null)); return _remove; }
            set { _remove = value; }
        }



        /// <summary>
        /// First throws when no item is flagged, or SelectedItems is null; the catch turns either
        /// case into false. With three items, a flagged item at index 2 gives 2 &lt; 2, false.
        /// </summary>
        public bool IsAnySelectedForMoveDown(object command)
        {
            try
            {
                var s = SelectedItems.First(x => x.IsSelectedSelected == true);
                if (s != null)
                    return this.SelectedItems.IndexOf(s) < this.SelectedItems.Count - 1;
            }
            catch
            {

            }
            return false;
        }

        /// <summary>
        /// Only the first flagged item counts; index 0 disables the command.
        /// </summary>
        public bool IsAnySelectedForMoveUp(object command)
        {
            try
            {
                var s = SelectedItems.First(x => x.IsSelectedSelected == true);
                if (s != null)
                    return this.SelectedItems.IndexOf(s) != 0;
            }
            catch
            {

            }
            return false;
        }

        /// <summary>
        /// Any returns false on an empty list, and a null list throws into the catch, so both
        /// disable Add.
        /// </summary>
        public bool IsAnySelectedInAvailable(object command)
        {
            try
            {
                return AvailableItems.Any(x => x.IsSelected == true);
            }
            catch
            {

            }
            return false;
        }

        public bool IsAnySelectedInSelected(object command)
        {
            try
            {
                return SelectedItems.Any(x => x.IsSelectedSelected == true);
            }
            catch
            {

            }
            return false;
        }

        /// <summary>
        /// Moves the first flagged available item to the end of the selected list and clears its
        /// flag so it is not picked again from the available side.
        /// </summary>
        public void AddItemToSelected()
        {
            try
            {
                var s = AvailableItems.First(x => x.IsSelected == true);
                if (s != null)
                {
                    // Adding before removing means the item is in one of the two lists at every
                    // point, even if Remove throws.
                    this.SelectedItems.Add(s);
                    this.AvailableItems.Remove(s);
                    s.IsSelected = false;
                }
            }
            catch
            {

            }
        }

        /// <summary>
        /// Returns the first flagged selected item to the end of the available list, so its
        /// original place there is not kept.
        /// </summary>
        public void RemoveItemFromSelected()
        {
            try
            {
                var s = SelectedItems.First(x => x.IsSelectedSelected == true);
                if (s != null)
                {
                    this.SelectedItems.Remove(s);
                    this.AvailableItems.Add(s);
                }
            }
            catch
            {

            }
        }

        /// <summary>
        /// The swap is followed by copying into a new collection. The property is then set to null
        /// and afterwards to the copy, which raises SelectedItems PropertyChanged twice.
        /// </summary>
        private void MoveItemDown()
        {
            try
            {
                var s = SelectedItems.First(x => x.IsSelectedSelected == true);
                if (s != null)
                {
                    int i = this.SelectedItems.IndexOf(s);
                    // Post-increment: j keeps the old index and i becomes the next one. For [A, B,
                    // C] with B flagged, j = 1 and i = 2, and the swap gives [A, C, B].
                    int j = i++;
                    DetailViewNameParameterItem temp = this.SelectedItems[j];
                    this.SelectedItems[j] = this.SelectedItems[i];
                    this.SelectedItems[i] = temp;
                    var itemscollection = new TrulyObservableCollection<DetailViewNameParameterItem>();
                    foreach (var item in this.SelectedItems)
                    {
                        itemscollection.Add(item);
                    }
                    this.SelectedItems = null;
                    this.SelectedItems = itemscollection;
                }
            }
            catch
            {

            }
        }

        private void MoveItemUp()
        {
            try
            {
                var s = SelectedItems.First(x => x.IsSelectedSelected == true);
                if (s != null)
                {
                    int i = this.SelectedItems.IndexOf(s);
                    // Post-decrement: j keeps the old index and i becomes the previous one. For
                    // [A, B, C] with B flagged, j = 1 and i = 0, and the swap gives [B, A, C].
                    int j = i--;
                    DetailViewNameParameterItem temp = this.SelectedItems[j];
                    this.SelectedItems[j] = this.SelectedItems[i];
                    this.SelectedItems[i] = temp;
                    var itemscollection = new TrulyObservableCollection<DetailViewNameParameterItem>();
                    foreach (var item in this.SelectedItems)
                    {
                        itemscollection.Add(item);
                    }
                    this.SelectedItems = null;
                    this.SelectedItems = itemscollection;
                }
            }
            catch
            {

            }
        }

        /// <summary>
        /// Starts with nothing selected and four available parameter types. The fields are written
        /// directly, so no change events fire here.
        /// </summary>
        public DetailViewNameModel()
        {
            this._selectedItems = new TrulyObservableCollection<DetailViewNameParameterItem>();

            var availableItems = new TrulyObservableCollection<DetailViewNameParameterItem>();

            availableItems.Add(new DetailViewNameParameterItem(DetailViewNameParameterItemType.HostMark));

            availableItems.Add(new DetailViewNameParameterItem(DetailViewNameParameterItemType.AssemblyName));

            availableItems.Add(new DetailViewNameParameterItem(DetailViewNameParameterItemType.AssemblyMark));

            availableItems.Add(new DetailViewNameParameterItem(DetailViewNameParameterItemType.ViewName));

            this._availableItems = availableItems;
        }

        /// <summary>
        /// With an empty selection, the default is HostMark followed by "-" and then ViewName. It
        /// is written to the field, so no PropertyChanged is raised. Then every available item
        /// whose Parameter matches a selected one is removed, which keeps each type in only one
        /// list. Matching is by parameter type, so a loaded selection with duplicate types still
        /// removes only the one available entry.
        /// </summary>
        public void SynchronizeSelectedWithAvailabale()
        {
            if (!_selectedItems.Any())
            {
                var hm = new DetailViewNameParameterItem(DetailViewNameParameterItemType.HostMark);
                hm.Suffix = "-";
                var vn = new DetailViewNameParameterItem(DetailViewNameParameterItemType.ViewName);
                var colltemp = new TrulyObservableCollection<DetailViewNameParameterItem>();
                colltemp.Add(hm);
                colltemp.Add(vn);
                this._selectedItems = colltemp;
            }

            foreach (var selected in this.SelectedItems)
            {
                // FirstOrDefault gives null when the type is already absent, so running this twice
                // is harmless.
                var av = this.AvailableItems.FirstOrDefault(x => x.Parameter == selected.Parameter);
                if (av != null)
                    this.AvailableItems.Remove(av);
            }
        }

        public event PropertyChangedEventHandler PropertyChanged;
        protected void OnPropertyChanged(string name)
        {
            // Copying the handler to a local before the null check keeps an unsubscribe between
            // check and call from causing a null invocation.
            PropertyChangedEventHandler handler = PropertyChanged;
            if (handler != null)
            {
                handler(this, new PropertyChangedEventArgs(name));
            }
        }
    }

    /// <summary>
    /// One name segment: a parameter type with optional text before and after it. The two flags
    /// track UI selection in each list, and neither setter raises PropertyChanged.
    /// </summary>
    public class DetailViewNameParameterItem : INotifyPropertyChanged
    {

        private bool _isSelected;
        [XmlIgnoreAttribute]
        public bool IsSelected
        {
            get { return _isSelected; }
            set { _isSelected = value; }
        }

        private bool _isSelectedInSelected;
        [XmlIgnoreAttribute]
        public bool IsSelectedSelected
        {
            get { return _isSelectedInSelected; }
            set { _isSelectedInSelected = value; }
        }


        /// <summary>
        /// A public field, so XmlSerializer writes it; it also serves as the identity used when
        /// syncing the lists.
        /// </summary>
        public DetailViewNameParameterItemType Parameter;
        private string _displayName = "";

        private string _prefix;
        private string _suffix;

        /// <summary>
        /// Emits xml:space="preserve" in the standard XML namespace so whitespace-only prefixes or
        /// suffixes, such as a single space, survive a round trip.
        /// </summary>
        [XmlAttribute(AttributeName = "xml:space", Namespace = "http://www.w3.org/XML/1998/namespace")]
        public string Space = "preserve";

        public string Prefix
        {
            get { return _prefix; }
            set { _prefix = value; }
        }

        public string Suffix
        {
            get { return _suffix; }
            set { _suffix = value; }
        }

        /// <summary>
        /// Computed from Parameter on each read and has no setter, so XmlSerializer does not write
        /// it; _displayName is not used by it.
        /// </summary>
        public string DisplayName
        {
            get
            {
                return MultilangEnumerationConv.GetMultilanguageString(this.Parameter);
            }
        }


        /// <summary>
        /// Parameterless constructor, which XmlSerializer needs in order to create items when
        /// reading.
        /// </summary>
        public DetailViewNameParameterItem()
        {

        }

        public DetailViewNameParameterItem(DetailViewNameParameterItemType parameterType)
        {
            this.Parameter = parameterType;
        }

        public event PropertyChangedEventHandler PropertyChanged;
        protected void OnPropertyChanged(string name)
        {
            PropertyChangedEventHandler handler = PropertyChanged;
            if (handler != null)
            {
                handler(this, new PropertyChangedEventArgs(name));
            }
        }
    }
}
