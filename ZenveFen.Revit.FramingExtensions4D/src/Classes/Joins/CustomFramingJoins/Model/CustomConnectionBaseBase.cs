/*
 * Holds one custom framing join configuration as an ordered list of join items, and lets a WPF
 * view edit it through cached commands. Those commands enable or disable themselves depending on
 * which item is flagged IsSelectedInUI. Item edits add, remove or reorder Items and then raise
 * PropertyChanged for Items. Save, save-as, rename and delete go through the repository that
 * CustomJoinVmRepository returns for the current Identity, and they match stored configurations by
 * GUID. After a change they call the RaiseConfigurationListChangedEvent action, and saves and
 * renames also publish JoinDatabaseConfigurationChanged through the Prism event aggregator when
 * one is set. Query helpers such as the first symbol, side width and beam count swallow exceptions
 * and fall back to null or zero.
 */
using System;
using System.ComponentModel;
using System.Linq;
using System.Windows.Input;
using System.Windows.Interop;
using System.Xml.Serialization;

using ZenveFen.Common.Model;
using ZenveFen.CommonControls.UI.GetValueViews;
using ZenveFen.ElementExtentions;
using ZenveFen.ElementExtentions.StorageClasses;
using ZenveFen.Repository.Common;
using ZenveFen.Revit.Extentions.Utilities;
using ZenveFen.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.OpeningModel.Configurations.LayeredTypes;
using ZenveFen.Revit.FramingExtensions4D.Classes.Joins.CustomFramingJoins.Controlers;
using ZenveFen.Revit.FramingExtensions4D.Classes.Joins.CustomFramingJoins.ViewModel;
using ZenveFen.Revit.FramingExtensions4D.FramingJoins.JoinTypes;
using ZenveFen.Revit.WPFStyles.Base;
using ZenveFen.Revit.WPFStyles.EventsHandlers.WeakAction;
using ZenveFen.Revit.WPFStyles.ObservableCollections;

using Ac.Mui;

using Autodesk.Revit.DB;

using global::System.Windows;

using Prism.Events;



namespace ZenveFen.Revit.FramingExtensions4D.Classes.Joins.CustomFramingJoins.Model
{
    /// <summary>
    /// XmlSerializer writes the public read/write members that are not marked XmlIgnore: Items,
    /// ConfigurationName, GUID, LinkWithConfiguration and Identity. It skips the get-only command
    /// properties.
    /// </summary>
    public class CustomConnectionBaseBase : INotifyPropertyChanged
    {
        /// <summary>
        /// Built on the first read of Identity. CanAddNewItem and the trimmer check in AddNewItem
        /// read this field directly, so they see null until the property has been read or set.
        /// </summary>
        private CustomJoinTypeIdentity _identity;
        private string _ohMyGodHack;
        /// <summary>
        /// Each command field is filled on the first read of its property and reused afterwards.
        /// </summary>
        private ICommand _newItemCommand;
        private ICommand _removeItemCommand;
        private ICommand _moveItemUpCommand, _moveItemDownCommand;
        private ICommand _saveToTypeConfigurationCommand;
        private ICommand _saveAsToTypeConfigurationCommand;
        private ICommand _renameConfigurationCommand;
        private ICommand _deleteConfigurationCommand;

        private ObservableCollectionEx<CustomJoinItemWithType> _items = new ObservableCollectionEx<CustomJoinItemWithType>();

        private string _configurationName = "";

        [XmlIgnore]
        public bool IsConfigurationTypesValid { get; set; }

        [XmlIgnore]
        public string IsConfigurationTypesValidTooltip { get; set; }

        /// <summary>
        /// Invoked by OnConfigurationListChanged after a configuration file is written or deleted.
        /// When it is null, nothing is notified.
        /// </summary>
        [XmlIgnore]
        public WeakAction RaiseConfigurationListChangedEvent;
        /// <summary>
        /// Only used with null-conditional calls, so saves and renames still complete without it;
        /// they just publish nothing.
        /// </summary>
        [XmlIgnore]
        public IEventAggregator _eventAggregator;

        /// <summary>
        /// Example: a configuration named "Corner A" with missing types shows as "Corner A [warning
        /// text]", while a valid one shows only its name.
        /// </summary>
        [XmlIgnore]
        public string ConfigurationNameWithMessage => IsConfigurationTypesValid ? ConfigurationName : $"{ConfigurationName} [{Localization.GetString("warningSomeTypesNotFoundInCurrentProject")}]";

        public ObservableCollectionEx<CustomJoinItemWithType> Items
        {
            get => _items;
            set
            {
                _items = value;
                OnPropertyChanged(nameof(Items));
            }
        }

        public string ConfigurationName
        {
            get => _configurationName;
            set
            {
                _configurationName = value; OnPropertyChanged(nameof(ConfigurationName));
            }
        }

        /// <summary>
        /// Each new instance gets a fresh GUID. Delete and rename find the stored file by comparing
        /// against this value, and the "-- Select --" placeholder uses "-1".
        /// </summary>
        public string GUID { get; set; } = System.Guid.NewGuid().ToString();

        public bool LinkWithConfiguration { get; set; }

        /// <summary>
        /// Not serialized. It only seeds the lazily built Identity, so changing it after Identity
        /// exists has no effect on that identity.
        /// </summary>
        [XmlIgnore]
        public WallJoinType ConnectionType { get; set; } = WallJoinType.F;

        public CustomJoinTypeIdentity Identity
        {
            // The ??= pattern builds the identity from ConnectionType on the first read only;
            // later reads return the same instance.
            get => _identity ?? (_identity = new CustomJoinTypeIdentity(ConnectionType, GLOBAL_STATE.IsWoodTool(), CustomJoinVmRepository.GetNoneConfigurationType()));
            set => _identity = value;
        }

        public CustomConnectionBaseBase()
        {
        }

        public event PropertyChangedEventHandler PropertyChanged;

        protected virtual void OnPropertyChanged(string propertyName)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }

        public FamilySymbol GetFirstSymbol(Document doc, double currentLayerWidth)
        {
            try
            {
                // Null Items yields null through the null-conditional chain. An empty list makes
                // First throw, and the catch turns that into null, as it does any failure inside
                // GetSymbol.
                return Items?.First().TypeDefinition.GetSymbol(doc, currentLayerWidth);
            }
            catch
            {
                return null;
            }
        }

        public double GetFirstItemSideWidth(Document doc, double currentLayerWidth)
        {
            try
            {
                // Uses the first item with a non-zero count, so counts 0, 2, 1 pick the second
                // item. If no item qualifies, First throws and 0 is returned; null Items also
                // gives 0.
                return Items?.First(x => x.JoinItemDefinition.Count > 0)?.GetItemSideWidth(doc, currentLayerWidth) ?? 0.0;
            }
            catch (Exception)
            {
                return 0;
            }
        }

        public int GetTotalBeamCount()
        {
            var ret = 0;
            try
            {
                // Example: counts 2, 1 and 3 give 6. Null Items or any exception while summing
                // leaves the result at 0.
                ret = Items.Sum(x => x.JoinItemDefinition.Count);
            }
            catch
            {
            }
            return ret;
        }

        public string GetConfigurationNameForMarking()
        {
            // Null, empty and whitespace-only names all come back as an empty string.
            if (!string.IsNullOrWhiteSpace(ConfigurationName))
            {
                return ConfigurationName;
            }

            return "";
        }

        public bool IsNonCenter()
        {
            // Null or empty Items counts as non-center. Otherwise every item needs a non-zero
            // count and a RotatedPosition other than Center, so one item with count 0 makes the
            // result false.
            if (Items != null && Items.Count > 0)
            {
                return Items.All(delegate (CustomJoinItemWithType item)
                {
                    return item.JoinItemDefinition.Count > 0 && item.JoinItemDefinition.RotatedPosition != JoinItemRotatedPositionType.Center;
                });
            }
            return true;
        }


        /// <summary>
        /// No command reads its parameter; each lambda just calls the matching private method on
        /// this instance.
        /// </summary>
        public ICommand NewItemCommand => _newItemCommand ?? (_newItemCommand = new RelayCommandWithRS((param) => AddNewItem(),
                                              (param) => CanAddNewItem()));

        public ICommand RemoveItemCommand => _removeItemCommand ?? (_removeItemCommand = new RelayCommandWithRS((param) => RemoveItem(),
                                                 (param) => CanRemoveItem()));

        public ICommand MoveItemUpCommand => _moveItemUpCommand ?? (_moveItemUpCommand = new RelayCommandWithRS((param) => MoveItemUp(),
                                                 (param) => CanMoveItemUp()));


        public ICommand MoveItemDownCommand => _moveItemDownCommand ?? (_moveItemDownCommand = new RelayCommandWithRS((param) => MoveItemDown(),
                                                   (param) => CanMoveItemDown()));

        public ICommand SaveToTypeConfigurationCommand => _saveToTypeConfigurationCommand ?? (_saveToTypeConfigurationCommand = new RelayCommandWithRS((param) => SaveTypeConfiguration(), (param) => CanSaveTypeConfiguration(true)));

        public ICommand SaveAsToTypeConfigurationCommand => _saveAsToTypeConfigurationCommand ?? (_saveAsToTypeConfigurationCommand = new RelayCommandWithRS((param) => SaveAsTypeConfiguration(), (param) => CanSaveTypeConfiguration(false)));


        public ICommand RenameConfigurationCommand => _renameConfigurationCommand ?? (_renameConfigurationCommand = new RelayCommandWithRS((param) => RenameTypeConfiguration(), (param) => CanRenameTypeConfiguration()));

        public ICommand DeleteConfigurationCommand => _deleteConfigurationCommand ?? (_deleteConfigurationCommand = new RelayCommandWithRS((param) => DeteteConfiguration(), (param) => CanDeleteConfiguration()));


        private bool CanAddNewItem()
        {
            // When no identity has been built yet, the only rule is that Items exists. Studs with
            // CustomStudsOnlyTwoRowsTwoCount set (unless cripple ridges are placed as studs) and
            // noggings with CustomNoggingsOnlyOneRow set stop at two items: Count 1 allows adding,
            // Count 2 refuses.
            if (_identity?.IsStud() == true && GLOBAL_SETTINGS.CustomStudsOnlyTwoRowsTwoCount && !_identity.IsCrippleRidgePlacesAsStud())
                return Items != null && Items.Count < 2;
            if (_identity?.IsNogging() == true && GLOBAL_SETTINGS.CustomNoggingsOnlyOneRow)
                return Items != null && Items.Count < 2;
            return Items != null;
        }

        private bool CanRemoveItem()
        {
            // The last remaining item can never be removed, and nothing can be removed without a
            // selection.
            return IsAnyItemSelected() && Items.Count > 1;
        }

        private bool CanMoveItemUp()
        {
            // Both -1 (no selection) and 0 (already first) disable moving up.
            return GetSelectedItemIndex() > 0;
        }

        private bool CanMoveItemDown()
        {
            // Example: with three items, a selection at index 2 equals Count - 1, so moving down
            // is disabled.
            return IsAnyItemSelected() && GetSelectedItemIndex() < Items.Count - 1;
        }

        private bool CanSaveTypeConfiguration(bool isSave)
        {
            // Shared by Save and Save As; both are enabled only while ConfigurationName is not
            // blank.
            return !string.IsNullOrWhiteSpace(ConfigurationName);
        }

        private bool CanRenameTypeConfiguration()
        {
            return true;
        }

        private bool CanDeleteConfiguration()
        {
            // Reading Identity here builds it if needed. Delete is enabled only when the
            // repository holds a configuration with this GUID, so an unsaved configuration or the
            // "-1" placeholder cannot be deleted.
            var repos = CustomJoinVmRepository.GetCustomJoinRepository(Identity);
            var itemToDelete = repos.Configurations.FirstOrDefault(x => x.Item.GUID == GUID);
            if (itemToDelete != null)
            {
                return true;
            }

            return false;
        }

        protected virtual void AddNewItem()
        {
            var newItem = new CustomJoinItemWithType();
            // This reads the field, so a trimmer identity gets TrimmerData only once Identity has
            // been built. The ridge check below reads the property, which builds the identity.
            if (_identity?.IsTrimmer() == true)
                newItem.JoinItemDefinition.TrimmerData = new TrimmerData();
            if (Identity?.IsRidgeLikeWithTwoPredefinedPositions() == true)
                newItem.JoinItemDefinition.Position = JoinItemPossition.ExternalSide1;
            // A new item copies the first item's type definition and reuses its combo-box item
            // list with the copied TypeUID preselected, so an added row starts with the same
            // family type as row one. When Items is empty, the new row is left as constructed.
            if (Items.Count > 0)
            {
                var firstSer = Items.FirstOrDefault();
                if (firstSer != null)
                {
                    newItem.TypeDefinition = new SerializedTypeByDepth(firstSer.TypeDefinition);
                    newItem.ComboBoxRevitVMDataContext = new ZenveFen.CommonControls.UI.ItemsSelection.ComboBoxRevitVM(firstSer.ComboBoxRevitVMDataContext.Items, newItem.TypeDefinition.TypeUID);

                }
            }

            Items.Add(newItem);
            // Also raises a change for the Items property itself, so PropertyChanged listeners see
            // the edit too.
            OnPropertyChanged(nameof(Items));
        }

        void RemoveItem()
        {
            // Repeats the minimum from CanRemoveItem: a single item always stays.
            if (Items.Count(x => true) == 1)
                return;
            var index = GetSelectedItemIndex();
            // With no selected item nothing is removed, but PropertyChanged is still raised.
            if (index != -1)
            {
                Items.RemoveAt(index);
            }
            OnPropertyChanged(nameof(Items));
        }

        void MoveItemUp()
        {
            if (CanMoveItemUp())
            {
                var selectedIndex = GetSelectedItemIndex();
                // Arguments are evaluated left to right, so with the selection at index 2 this is
                // Move(2, 1); the pre-decrement only forms the target index.
                Items.Move(selectedIndex, --selectedIndex);
            }
            OnPropertyChanged(nameof(Items));
        }

        void MoveItemDown()
        {
            if (CanMoveItemDown())
            {
                var selectedIndex = GetSelectedItemIndex();
                // Example: a selection at index 1 gives Move(1, 2).
                Items.Move(selectedIndex, ++selectedIndex);
            }
            OnPropertyChanged(nameof(Items));
        }

        bool IsAnyItemSelected()
        {
            return GetSelectedItemIndex() != -1;
        }

        int GetSelectedItemIndex()
        {
            for (var i = 0; i < Items.Count; i++)
            {
                // If several items are flagged, the first one wins; if none is flagged, the method
                // returns -1.
                if ((Items[i]).JoinItemDefinition.IsSelectedInUI)
                    return i;
            }
            return -1;
        }

        void DeteteConfiguration()
        {
            var repos = CustomJoinVmRepository.GetCustomJoinRepository(Identity);
            var itemToDelete = repos.Configurations.FirstOrDefault(x => x.Item.GUID == GUID);
            if (itemToDelete != null)
            {
                // Removes the stored file and notifies the list. This object keeps its own name
                // and GUID.
                itemToDelete.FileInformation.Delete();
                OnConfigurationListChanged();
            }
        }


        void SaveTypeConfiguration()
        {
            var saveConfiguration = CustomConnectionToConnectionWithTypesConverter.ConvertToTypeConfiguration(this);
            // If the converter returns null, nothing is written or announced.
            if (saveConfiguration != null)
            {
                saveConfiguration.Persist();
                OnConfigurationListChanged();
                // Publishes this instance so that subscribers to the join database event can react
                // to the saved configuration.
                _eventAggregator?.GetEvent<JoinDatabaseConfigurationChanged>()?.Publish(this);
            }
        }

        void SaveAsTypeConfiguration()
        {
            var saveConfiguration = CustomConnectionToConnectionWithTypesConverter.ConvertToTypeConfiguration(this);
            if (saveConfiguration != null)
            {
                try
                {
                    // The dialog is prefilled with the converted configuration's name. Cancelling,
                    // closing, or entering a name that FileNameUtils rejects leaves everything
                    // unchanged.
                    var wind = new ZenveFen.CommonControls.UI.GetValueViews.GetValue(false) { Title = "Duplicate..", labelValue = { Content = Localization.GetString("messageEnterConfigurationName") }, tbValue = { Text = saveConfiguration.ConfigurationName }, WindowStartupLocation = WindowStartupLocation.CenterScreen };

                    var result = wind.ShowDialog();
                    if (result.HasValue && result.Value)
                    {
                        var itemName = wind.tbValue.Text;
                        var goodFileName = FileNameUtils.IsFileNameValid(itemName, true);
                        if (goodFileName)
                        {
                            // Writes the converted data under the new name, then reloads it from
                            // disk, gives it a new GUID, clears IsPedefinedConfig and writes it
                            // again. This makes the copy a separate user configuration rather than
                            // one sharing the original's GUID.
                            saveConfiguration.Persist(itemName);
                            var getFile = CustomJoinVmRepository.GetCustomJoinRepository(Identity).GetConfigurationFromDisk(itemName);
                            if (getFile != null)
                            {
                                getFile.ConfigurationName = itemName;
                                getFile.GUID = Guid.NewGuid().ToString();
                                getFile.IsPedefinedConfig = false;
                                getFile.Persist();

                                OnConfigurationListChanged();

                                // This object then switches to the copy's name and GUID, while the
                                // original file stays in place.
                                this.ConfigurationName = itemName;
                                this.GUID = getFile.GUID;
                                _eventAggregator?.GetEvent<JoinDatabaseConfigurationChanged>()?.Publish(this);
                            }
                        }
                    }
                }
                catch
                {
                }
            }
        }

        void RenameTypeConfiguration()
        {
            var saveConfiguration = CustomConnectionToConnectionWithTypesConverter.ConvertToTypeConfiguration(this);
            if (saveConfiguration != null)
            {
                try
                {
                    var currentName = saveConfiguration.ConfigurationName;
                    var wind = new ZenveFen.CommonControls.UI.GetValueViews.GetValue(false) { Title = Localization.GetString("buttonRename"), labelValue = { Content = Localization.GetString("messageEnterConfigurationName") }, tbValue = { Text = currentName }, WindowStartupLocation = WindowStartupLocation.CenterScreen };

                    var result = wind.ShowDialog();
                    if (result.HasValue && result.Value)
                    {
                        var itemName = wind.tbValue.Text;
                        var goodFileName = FileNameUtils.IsFileNameValid(itemName, true);
                        if (goodFileName)
                        {
                            // Follows the same write, reload, new-GUID and rewrite sequence as
                            // save-as.
                            saveConfiguration.Persist(itemName);
                            var getFile = CustomJoinVmRepository.GetCustomJoinRepository(Identity).GetConfigurationFromDisk(itemName);
                            if (getFile != null)
                            {
                                getFile.ConfigurationName = itemName;
                                getFile.GUID = Guid.NewGuid().ToString();
                                getFile.IsPedefinedConfig = false;
                                getFile.Persist();

                                try
                                {
                                    // Runs while this.GUID still holds the old value, so it finds
                                    // and deletes the previous file. A failure here is swallowed,
                                    // and the new file stays.
                                    var repos = CustomJoinVmRepository.GetCustomJoinRepository(Identity);
                                    var itemToDelete = repos.Configurations.FirstOrDefault(x => x.Item.GUID == GUID);
                                    if (itemToDelete != null)
                                    {
                                        itemToDelete.FileInformation.Delete();
                                        OnConfigurationListChanged();
                                    }
                                }
                                catch
                                {
                                }
                                // Raised again after the delete attempt, so the list refreshes
                                // even when no old file was found or deleting failed.
                                OnConfigurationListChanged();

                                // This object adopts the new name and GUID only after the old file
                                // has been handled, because the lookup above depends on the old
                                // GUID.
                                this.ConfigurationName = itemName;
                                this.GUID = getFile.GUID;
                                _eventAggregator?.GetEvent<JoinDatabaseConfigurationChanged>()?.Publish(this);
                            }
                        }
                    }
                }
                catch
                {
                }
            }
        }

        void OnConfigurationListChanged()
        {
            // Does nothing when no action has been assigned.
            RaiseConfigurationListChangedEvent?.Execute();
        }
    }
}
