/*
 * Backs a window that edits the ordered list of assembly view rows in the current workshop
 * configuration, and exposes that list and its edit commands for data binding. Each command reads
 * the list returned by GetCurentConfig(). Most act on the first row whose IsSelected is set,
 * change the list in place, and then call RefreshAssemblyViews. That call republishes
 * CurrentConfig and a fresh ASSEMBLY_VIEWS copy through PropertyChanged. A new row is set up by
 * InitNewItemBeforeAdd, inserted just after the selection or appended, filled from the selected
 * row by CopyFromSelected, and then hooked to the configuration's change handler by
 * OnNewItemAdded. Most methods catch and drop exceptions, so a failing step ends the action
 * without any message.
 */
using ZenveFen.Repository;
using ZenveFen.Revit.FramingExtensions4D.Classes;
using ZenveFen.Revit.FramingExtensions4D.Classes.WorkShop;
using ZenveFen.Revit.FramingExtensions4D.Classes.WorkShop.Managers;
using ZenveFen.Revit.FramingExtensions4D.Classes.WorkShop.VM;
using ZenveFen.Revit.FramingExtensions4D.Forms;
using ZenveFen.Revit.FramingExtensions4D.Forms.SmartAssemblies;
using ZenveFen.Revit.FramingExtensions4D.Forms.SmartAssemblies.DimensioningConfig;
using ZenveFen.Revit.WPFStyles.Base;
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.ExtensibleStorage;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Xml.Serialization;
using Form = System.Windows.Forms.Form;

namespace ZenveFen.Revit.FramingExtensions4D.Classes.WorkShop.Managers.xx
{
    public class ConfigManagerWithCommands : ConfigManager, System.ComponentModel.INotifyPropertyChanged
    {
        /// <summary>
        /// Opens the dimensioning dialog, which is supplied from outside this class.
        /// ShowEditDimensioning always passes false first. The second argument is either a Tuple of
        /// copied settings and a start index, or a template name string. The dialog result is read
        /// as the accepted or cancelled flag.
        /// </summary>
        public Func<bool, object, bool?> ShowDimensionigWindow;

        private ObservableCollection<AssemblyViewConfigItem> _ASSEMBLY_VIEWS;

        private System.Windows.Input.ICommand _delete;

        private System.Windows.Input.ICommand _duplicate;

        private System.Windows.Input.ICommand _editDimensioning;
        private System.Windows.Input.ICommand _moveDown;

        private System.Windows.Input.ICommand _moveUp;

        private System.Windows.Input.ICommand _new;

        private System.Windows.Input.ICommand _newSheet;

        private System.Windows.Input.ICommand _newSchedule;
        /// <summary>
        /// Set only by the constructor that takes it; when it is present, RefreshAssemblyViews
        /// notifies it before this class raises its own events.
        /// </summary>
        private ICallPropertyChanged caller;
        private DefaultWorkShopmanager CURRENT_Config;

        /// <summary>
        /// Filled from the global workshop configuration path when the object is created, before
        /// any constructor body runs.
        /// </summary>
        public string _currentConfigFullPath = GLOBAL_PARAMETERS.GetWorkshopDrawingConfigurationPath();

        public string _currentTemplateProjectFullPath = ZenveFen.Revit.FramingExtensions4D.Forms.SmartAssemblies.ConfigureRevitTemplateFilesConfig.GetTemplateFileIfExists();

        /// <summary>
        /// Both of these settings objects are loaded once at construction and are only handed out
        /// through the properties below.
        /// </summary>
        private SmartAssembliesWindowColumnVisibility _columnVisibility = SmartAssembliesWindowColumnVisibility.GetColumnVisibility();

        private AssembliesDynamicUpateSettings _dynamicUpateSettings = AssembliesDynamicUpateSettings.Get();

        public string CurrentConfigFullPath
        {
            get
            {
                return _currentConfigFullPath;
            }
            set
            {
                _currentConfigFullPath = value;
            }
        }

        public string CurrentTemplateProjectFullPath
        {
            get
            {
                return _currentTemplateProjectFullPath;
            }
            set
            {
                _currentTemplateProjectFullPath = value;
            }
        }

        public ConfigManagerWithCommands(MainWindow form, Document doc, string currentConfigurationName) : base(form, doc, currentConfigurationName)
        {
        }

        /// <summary>
        /// This is the only constructor that sets caller, so only an instance built here notifies
        /// an outer view model on refresh.
        /// </summary>
        public ConfigManagerWithCommands(MainWindow form, Document doc, string currentConfigurationName, ICallPropertyChanged caller) : base(form, doc, currentConfigurationName)
        {
            this.caller = caller;
        }

        public ConfigManagerWithCommands(MainWindow form, Document doc, AssemblyViewInstanceConfig configurationInstance)
        : base(form, doc, configurationInstance)
        {
        }

        public event System.ComponentModel.PropertyChangedEventHandler PropertyChanged;

        public ObservableCollection<AssemblyViewConfigItem> ASSEMBLY_VIEWS
        {
            get
            {
                return _ASSEMBLY_VIEWS;
            }
            set
            {
                _ASSEMBLY_VIEWS = value;
            }
        }

        /// <summary>
        /// Each command is created on first read and then cached, so bindings get the same instance
        /// every time; the setter can replace it.
        /// </summary>
        public System.Windows.Input.ICommand Delete
        {
            get
            {
                // Delete and Duplicate are enabled while at least one row is selected.
                if (_delete == null)
                {
                    _delete = new RelayCommandWithRS(param =>
                    {
                        RemoveItem();
                    }, (param =>
                    {
                        return IsAnySelected(null);
                    }));
                }

                return _delete;
            }
            set
            {
                _delete = value;
            }
        }

        public System.Windows.Input.ICommand Duplicate
        {
            get
            {
                if (_duplicate == null)
                {
                    _duplicate = new RelayCommandWithRS(param =>
                    {
                        DuplicateItem();
                    }, (param =>
                    {
                        return IsAnySelected(null);
                    }));
                }

                return _duplicate;
            }
            set
            {
                _duplicate = value;
            }
        }

        /// <summary>
        /// MoveDown and MoveUp are enabled only when some selected row is not a sheet, so sheet
        /// rows are never reordered through these commands.
        /// </summary>
        public System.Windows.Input.ICommand MoveDown
        {
            get
            {
                if (_moveDown == null)
                {
                    _moveDown = new RelayCommandWithRS(param =>
                    {
                        MoveItemDown();
                    }, (param =>
                    {
                        return IsAnySelectedNotSheet(null);
                    }));
                }

                return _moveDown;
            }
            set
            {
                _moveDown = value;
            }
        }

        public System.Windows.Input.ICommand MoveUp
        {
            get
            {
                if (_moveUp == null)
                {
                    _moveUp = new RelayCommandWithRS(param =>
                    {
                        MoveItemUp();
                    }, (param =>
                    {
                        return IsAnySelectedNotSheet(null);
                    }));
                }

                return _moveUp;
            }
            set
            {
                _moveUp = value;
            }
        }

        /// <summary>
        /// New, NewSheet, NewSchedule and EditDimensioning are built with only an execute action
        /// and no enabling test of their own.
        /// </summary>
        public System.Windows.Input.ICommand New
        {
            get
            {
                if (_new == null)
                {
                    _new = new RelayCommandWithRS(param =>
                        {
                            AddNewItem();
                        });
                }
                return _new;
            }
            set
            {
                _new = value;
            }
        }

        public System.Windows.Input.ICommand NewSheet
        {
            get
            {
                if (_newSheet == null)
                {
                    _newSheet = new RelayCommandWithRS(param =>
                    {
                        AddNewItem(RevitAssemblyViewType.Sheet);
                    });
                }
                return _newSheet;
            }
            set
            {
                _newSheet = value;
            }
        }

        public System.Windows.Input.ICommand NewSchedule
        {
            get
            {
                if (_newSchedule == null)
                {
                    _newSchedule = new RelayCommandWithRS(param =>
                    {
                        AddNewItem(RevitAssemblyViewType.SingleCategorySchedule);
                    });
                }
                return _newSchedule;
            }
            set
            {
                _newSchedule = value;
            }
        }

        public System.Windows.Input.ICommand EditDimensioning
        {
            get
            {
                if (_editDimensioning == null)
                {
                    _editDimensioning = new RelayCommandWithRS(param =>
                    {
                        ShowEditDimensioning();
                    });
                }
                return _editDimensioning;
            }
            set
            {
                _editDimensioning = value;
            }
        }

        public DefaultWorkShopmanager CurrentConfig
        {
            get
            {
                return CURRENT_Config;
            }
            set
            {
                CURRENT_Config = value;
            }
        }

        public AssembliesDynamicUpateSettings DynamicUpateSettings
        {
            get
            {
                return _dynamicUpateSettings;
            }
            set
            {
                _dynamicUpateSettings = value;
            }
        }

        public SmartAssembliesWindowColumnVisibility ColumnVisibility
        {
            get
            {
                return _columnVisibility;
            }
            set
            {
                _columnVisibility = value;
            }
        }

        /// <summary>
        /// With the default Invalid type the row's kind is left open, unless the selected row is a
        /// sheet; in that case a sheet row is made instead.
        /// </summary>
        public void AddNewItem(RevitAssemblyViewType viewType = RevitAssemblyViewType.Invalid)
        {
            try
            {
                DefaultWorkShopmanager c = GetCurentConfig();
                AssemblyViewConfigItem newItem = new(viewType, true, "NEW", false);

                // Only the first selected row counts, even when several rows are selected.
                AssemblyViewConfigItem selectedRow = c.AssemblyViewsConfig.AssemblyViewConfigItems.Find(x => x.IsSelected);
                // -1 means append at the end. Otherwise the new row goes right after the
                // selection. For example, with 3 rows and row 1 selected, the index becomes 2;
                // with row 2 selected, 2+1 equals Count, so the row is appended.
                int index = -1;
                try
                {
                    if (selectedRow != null)
                    {
                        index = c.AssemblyViewsConfig.AssemblyViewConfigItems.IndexOf(selectedRow);
                        if ((index + 1) == c.AssemblyViewsConfig.AssemblyViewConfigItems.Count)
                        {
                            index = -1;
                        }
                        else
                        {
                            index++;
                        }
                    }
                }
                catch
                {

                }

                // The plain item built above is replaced by a sheet row when either the selection
                // or the requested type is a sheet.
                if (selectedRow is AssemblyViewSheetConfigItem || viewType is RevitAssemblyViewType.Sheet)
                {
                    newItem = new AssemblyViewSheetConfigItem(null, RevitAssemblyViewType.Sheet, true, "NEW", Doc, null, false);
                }

                // The row is added before copying, so InitNewItemBeforeAdd first gives it the
                // template lists of the first row, and CopyFromSelected then overwrites them with
                // the selection's.
                AddNewItem(c, newItem, index);

                if (selectedRow != null)
                {
                    // When a sheet is selected but a non-sheet type is requested, no copy is made,
                    // and the new sheet row keeps only its default settings.
                    if (viewType == RevitAssemblyViewType.Sheet || !(selectedRow is AssemblyViewSheetConfigItem))
                        CopyFromSelected(selectedRow, newItem);
                }

                // Refresh runs before OnNewItemAdded, so the uniqueness check there sees the row
                // already present in the list.
                RefreshAssemblyViews();
                OnNewItemAdded(c, newItem);
            }
            catch
            {
            }
        }

        /// <summary>
        /// Does nothing when no dialog delegate is set. Two paths exist: when the configuration
        /// instance has its own dimensioning configs, the dialog edits copies of that list;
        /// otherwise the dialog gets only the selected row's template name.
        /// </summary>
        public void ShowEditDimensioning()
        {
            try
            {
                if (ShowDimensionigWindow != null)
                {
                    DefaultWorkShopmanager c = GetCurentConfig();
                    AssemblyViewConfigItem selectedRow = c.AssemblyViewsConfig.AssemblyViewConfigItems.Find(x => x.IsSelected);
                    string name = "";
                    int index = -1;
                    // When _configurationInstance is null, dimConfigs stays null and the name path
                    // is taken.
                    var dimConfigs = _configurationInstance?.DimensionConfigurations;
                    if (selectedRow != null)
                    {
                        if (dimConfigs != null && dimConfigs.Count > 0)
                        {
                            // FindIndex gives -1 when the selected row's GUID matches no config.
                            index = dimConfigs.FindIndex(dc => dc.GUID == selectedRow.DimensioningTemplate.DimensioningGUID.GUID);
                        }
                        else
                        {
                            try
                            {
                                // The matching template's name is looked up without throwing; if
                                // there is no match, or the lookup fails, name stays empty.
                                var t = selectedRow.DimensioningTemplate.AllTemplates.FirstOrDefault(x => x.GUID == selectedRow.DimensioningTemplate.DimensioningGUID.GUID);
                                if (t != null)
                                {
                                    name = t.Name;
                                }
                            }
                            catch
                            {
                            }
                        }
                    }

                    bool? resultDialog = null;

                    if (dimConfigs != null && dimConfigs.Count > 0)
                    {
                        // The dialog edits copies, so cancelling leaves the instance's own configs
                        // untouched.
                        List<SmartAssembliesSettingsVM> config = CopyDimensioningConfigs();

                        // A missing or unmatched selection (-1) opens the dialog on the first
                        // config.
                        index = Math.Max(index, 0);
                        resultDialog = ShowDimensionigWindow.Invoke(false, new Tuple<List<SmartAssembliesSettingsVM>, int>(config, index));

                        // On acceptance the whole list is swapped for the edited copies; Clear and
                        // then AddRange keeps the same list object.
                        if (resultDialog.Value)
                        {
                            _configurationInstance.DimensionConfigurations.Clear();
                            _configurationInstance.DimensionConfigurations.AddRange(config);
                        }
                    }
                    else
                    {
                        resultDialog = ShowDimensionigWindow.Invoke(false, name);
                    }

                    // Because the list path raises index to at least 0, this reload runs only
                    // after the name path is accepted.
                    if (resultDialog != null && resultDialog.Value && index == -1)
                    {
                        // The dimensioning cache is reloaded here only when the framing
                        // dimensioning system is off. All rows then get their dimensioning
                        // templates reset against the document.
                        if (!GLOBAL_SETTINGS.UseFramingDimensioningSystem)
                        {
                            SmartAssembliesCache.RefreshDimensioningConfigsCache(null);
                        }
                        GetCurentConfig().AssemblyViewsConfig.SetAllDimensioningTemplates(Doc);
                        RefreshAssemblyViews();
                    }
                }
            }
            catch
            {
            }
        }

        /// <summary>
        /// Builds a new list of GetCopy results in the same order, for the dialog to edit
        /// separately from the live configs.
        /// </summary>
        private List<SmartAssembliesSettingsVM> CopyDimensioningConfigs()
        {
            var tResult = new List<SmartAssembliesSettingsVM>();
            foreach (var item in _configurationInstance.DimensionConfigurations)
            {
                tResult.Add(item.GetCopy());
            }

            return tResult;
        }

        public void CanDeleteExcecute2(object sender, EventArgs e)
        {
        }

        /// <summary>
        /// Serves as the enabling test for commands; the parameter is ignored, and any exception,
        /// such as a missing configuration, counts as nothing selected.
        /// </summary>
        public bool IsAnySelected(object command)
        {
            try
            {
                if (GetCurentConfig().AssemblyViewsConfig.AssemblyViewConfigItems.Any(x => x.IsSelected))
                {
                    return true;
                }
            }
            catch
            {
            }
            return false;
        }

        /// <summary>
        /// Is true only if at least one selected row has a type other than Sheet; as above, an
        /// exception gives false.
        /// </summary>
        public bool IsAnySelectedNotSheet(object command)
        {
            try
            {
                if (GetCurentConfig().AssemblyViewsConfig.AssemblyViewConfigItems.Any(x => x.IsSelected && x.AssemblieViewType!= RevitAssemblyViewType.Sheet))
                {
                    return true;
                }
            }
            catch
            {
            }
            return false;
        }

        public void OnPropertyChanged(string name)
        {
            // The handler is copied to a local first, so a handler removed between the null check
            // and the call cannot cause a null call.
            var eh = PropertyChanged;
            if (eh != null)
            {
                eh.Invoke(this, new System.ComponentModel.PropertyChangedEventArgs(name));
            }
        }

        /// <summary>
        /// Returns the current configuration, or null if any step throws.
        /// </summary>
        public DefaultWorkShopmanager RefreshAssemblyViews()
        {
            try
            {
                if (caller != null)
                    caller.OnPropertyChanged();

                DefaultWorkShopmanager c = GetCurentConfig();
                CurrentConfig = c;
                OnPropertyChanged("CurrentConfig");

                // Setting null and raising the event first makes bound views see the property
                // empty before the new collection arrives.
                ASSEMBLY_VIEWS = null;
                OnPropertyChanged("ASSEMBLY_VIEWS");
                // The ObservableCollection is a snapshot copy of the list. Later edits to the list
                // show in the view only after this method runs again, which is why every editing
                // method ends by calling it.
                ASSEMBLY_VIEWS = new ObservableCollection<AssemblyViewConfigItem>(c.AssemblyViewsConfig.AssemblyViewConfigItems);
                OnPropertyChanged("ASSEMBLY_VIEWS");
                return c;
            }
            catch
            {
            }
            return null;
        }

        /// <summary>
        /// Removes every selected row, unless doing so would take away the last remaining sheet.
        /// </summary>
        public void RemoveItem()
        {
            try
            {
                bool allow = true;
                try
                {
                    // The check blocks removal when all selected rows are sheets and the list
                    // holds exactly one sheet. With two sheets, removing one of them is allowed.
                    if (GetCurentConfig().AssemblyViewsConfig.AssemblyViewConfigItems
                        .FindAll(x => x.IsSelected)
                        .All(y=>y.AssemblieViewType == RevitAssemblyViewType.Sheet))
                    {
                        if (GetCurentConfig().AssemblyViewsConfig.AssemblyViewConfigItems
                        .FindAll(x => x.AssemblieViewType == RevitAssemblyViewType.Sheet).Count == 1)
                        {
                            allow = false;
                        }
                    }
                }
                catch
                {

                }

                // If the check above throws, allow stays true and the removal goes ahead.
                if (allow)
                {
                    GetCurentConfig().AssemblyViewsConfig.AssemblyViewConfigItems.RemoveAll(x => x.IsSelected);
                    RefreshAssemblyViews();
                }
            }
            catch
            {
            }
        }

        /// <summary>
        /// Clones the first selected row into the position right after it and appends "1" to the
        /// name, so "Front" becomes "Front1". This method has no catch of its own.
        /// </summary>
        private void DuplicateItem()
        {
            DefaultWorkShopmanager c = GetCurentConfig();
            AssemblyViewConfigItem selectedRow = c.AssemblyViewsConfig.AssemblyViewConfigItems.Find(x => x.IsSelected);
            AssemblyViewConfigItem newItem = null;
            if (selectedRow != null)
            {
                // The insert index works as in AddNewItem: the slot after the selection, or -1
                // (append) when the selection is the last row.
                int index = c.AssemblyViewsConfig.AssemblyViewConfigItems.IndexOf(selectedRow);


                if (selectedRow is AssemblyViewSheetConfigItem)
                {
                    // A sheet clone is built with the sheet constructor so that its title block
                    // fields can be copied by CopyFromSelected.
                    AssemblyViewSheetConfigItem newItemSheet = new AssemblyViewSheetConfigItem(null, selectedRow.AssemblieViewType, selectedRow.CreateView, selectedRow.ViewName + "1", Doc, null, selectedRow.CreateFreeView);
                    if ((index + 1) == c.AssemblyViewsConfig.AssemblyViewConfigItems.Count)
                    {
                        index = -1;
                    }
                    else
                    {
                        index++;
                    }
                    // AddNewItemSheet already calls OnNewItemAdded, and the call below runs it
                    // again; the unsubscribe-then-subscribe there keeps a single handler.
                    AddNewItemSheet(c, newItemSheet, index);

                    CopyFromSelected(selectedRow, newItemSheet);
                    newItem = newItemSheet;
                }
                else
                {
                    AssemblyViewConfigItem newItemRegular = new(selectedRow.AssemblieViewType, selectedRow.CreateView, selectedRow.ViewName + "1", selectedRow.CreateFreeView);
                    if ((index + 1) == c.AssemblyViewsConfig.AssemblyViewConfigItems.Count)
                    {
                        index = -1;
                    }
                    else
                    {
                        index++;
                    }
                    AddNewItem(c, newItemRegular, index);

                    CopyFromSelected(selectedRow, newItemRegular);
                    newItem = newItemRegular;
                }
            }

            if (newItem != null)
                OnNewItemAdded(c, newItem);

            RefreshAssemblyViews();
        }

        /// <summary>
        /// Gives newItem its own copies of each template object, while the document reference and
        /// the lists of available templates are shared with the source. Every caller here uses the
        /// default copySettings of true, which also carries over the chosen template id or GUID.
        /// </summary>
        private void CopyFromSelected(AssemblyViewConfigItem item, AssemblyViewConfigItem newItem, bool copySettings = true)
        {
            // The ViewTemplate and DimensioningTemplate steps sit outside any try, so a failure
            // there leaves the method and skips the remaining copies.
            newItem.ViewTemplate = DuplicateObject(item.ViewTemplate);
            // The document and the list of available templates are assigned again after the XML
            // round trip, pointing at the source's objects.
            newItem.ViewTemplate._doc = item.ViewTemplate._doc;
            newItem.ViewTemplate.AllViewTemplates = item.ViewTemplate.AllViewTemplates;

            if (copySettings)
            {
                newItem.ViewTemplate.ViewTemplateId = item.ViewTemplate.ViewTemplateId;
            }
            // The view type, tag and sheet steps each have their own try, so a failure there skips
            // only the rest of that block.
            try
            {
                newItem.ViewTypeTemplate = DuplicateObject(item.ViewTypeTemplate);
                newItem.ViewTypeTemplate.InitDocument(item.ViewTypeTemplate.GetDocument());
                newItem.ViewTypeTemplate.AllTemplates = item.ViewTypeTemplate.AllTemplates;

                if (copySettings)
                {
                    newItem.ViewTypeTemplate.RevitElementId = item.ViewTypeTemplate.RevitElementId;
                }
            }
            catch (Exception)
            {
            }

            try
            {
                newItem.TagTemplate = DuplicateObject(item.TagTemplate);
                // All three tag templates take their document from the source's ViewTemplate, not
                // from the tag template itself.
                newItem.TagTemplate._doc = item.ViewTemplate._doc;
                newItem.TagTemplate.AllTemplates = item.TagTemplate.AllTemplates;

                if (copySettings)
                {
                    newItem.TagTemplate.TagTemplateId = item.TagTemplate.TagTemplateId;
                }

                newItem.TagTemplateSecond = DuplicateObject(item.TagTemplateSecond);
                newItem.TagTemplateSecond._doc = item.ViewTemplate._doc;
                newItem.TagTemplateSecond.AllTemplates = item.TagTemplateSecond.AllTemplates;

                if (copySettings)
                {
                    newItem.TagTemplateSecond.TagTemplateId = item.TagTemplateSecond.TagTemplateId;
                }

                newItem.TagTemplateThird = DuplicateObject(item.TagTemplateThird);
                newItem.TagTemplateThird._doc = item.ViewTemplate._doc;
                newItem.TagTemplateThird.AllTemplates = item.TagTemplateThird.AllTemplates;
                if (copySettings)
                {
                    newItem.TagTemplateThird.TagTemplateId = item.TagTemplateThird.TagTemplateId;
                }
            }
            catch (Exception)
            {
            }
            newItem.DimensioningTemplate = DuplicateObject(item.DimensioningTemplate);
            newItem.DimensioningTemplate.AllTemplates = item.DimensioningTemplate.AllTemplates;

            if (copySettings)
            {
                newItem.DimensioningTemplate.DimensioningGUID = item.DimensioningTemplate.DimensioningGUID;
            }
            try
            {
                // Title block data is copied only when both rows are sheet rows.
                if(newItem is AssemblyViewSheetConfigItem && item is AssemblyViewSheetConfigItem)
                {
                    var itemSheet = item as AssemblyViewSheetConfigItem;
                    var newItemSheet = newItem as AssemblyViewSheetConfigItem;
                    newItemSheet.TitleBlockID = itemSheet.TitleBlockID;
                    newItemSheet.TitleBlockName = itemSheet.TitleBlockName;
                    newItemSheet.TitleBlockUID = itemSheet.TitleBlockUID;
                }
            }
            catch
            {

            }
        }

        /// <summary>
        /// Makes a deep copy by serializing obj to XML and reading it back as T, so the result
        /// shares no serialized state with the original.
        /// </summary>
        public T DuplicateObject<T>(T obj)
        {
            string serialized = ZenveFen.Utilities.SerializationUtils.Serializer.SerializeXml(obj);
            return (T)ZenveFen.Utilities.SerializationUtils.Serializer.DeserializeXml(serialized, typeof(T), true);
        }

        /// <summary>
        /// Swaps the first selected row with the one below it. index2 keeps the old position and
        /// index becomes the next one. On the last row, index points past the end, the list indexer
        /// throws, and the catch leaves the order as it was.
        /// </summary>
        private void MoveItemDown()
        {
            try
            {
                AssemblyViewConfigItem selectedRow = GetCurentConfig().AssemblyViewsConfig.AssemblyViewConfigItems.Find(x => x.IsSelected);
                if (selectedRow != null)
                {
                    DefaultWorkShopmanager c = GetCurentConfig();
                    int index = c.AssemblyViewsConfig.AssemblyViewConfigItems.IndexOf(selectedRow);
                    int index2 = index++;
                    AssemblyViewConfigItem temp = c.AssemblyViewsConfig.AssemblyViewConfigItems[index2];
                    c.AssemblyViewsConfig.AssemblyViewConfigItems[index2] = c.AssemblyViewsConfig.AssemblyViewConfigItems[index];
                    c.AssemblyViewsConfig.AssemblyViewConfigItems[index] = temp;

                    RefreshAssemblyViews();
                }
            }
            catch
            {
            }
        }

        /// <summary>
        /// This is the mirror image of MoveItemDown: index2 is the old position and index the one
        /// above. On the first row, index is -1, the indexer throws, and the catch leaves the order
        /// unchanged.
        /// </summary>
        private void MoveItemUp()
        {
            try
            {
                AssemblyViewConfigItem selectedRow = GetCurentConfig().AssemblyViewsConfig.AssemblyViewConfigItems.Find(x => x.IsSelected);
                if (selectedRow != null)
                {
                    DefaultWorkShopmanager c = GetCurentConfig();
                    int index = c.AssemblyViewsConfig.AssemblyViewConfigItems.IndexOf(selectedRow);
                    int index2 = index--;
                    AssemblyViewConfigItem temp = c.AssemblyViewsConfig.AssemblyViewConfigItems[index2];
                    c.AssemblyViewsConfig.AssemblyViewConfigItems[index2] = c.AssemblyViewsConfig.AssemblyViewConfigItems[index];
                    c.AssemblyViewsConfig.AssemblyViewConfigItems[index] = temp;

                    RefreshAssemblyViews();
                }
            }
            catch
            {
            }
        }

        /// <summary>
        /// Setup happens before insertion, so when the list is empty InitNewItemBeforeAdd still
        /// sees it as empty and falls back to the document's templates.
        /// </summary>
        private void AddNewItem(DefaultWorkShopmanager c, AssemblyViewConfigItem newItem, int index = -1)
        {
            try
            {
                InitNewItemBeforeAdd(c, newItem);

                // Any index other than -1 is passed to Insert as given; an index out of range
                // throws, and the catch drops the row.
                if (index != -1)
                {
                    c.AssemblyViewsConfig.AssemblyViewConfigItems.Insert(index, newItem);
                }
                else
                {
                    c.AssemblyViewsConfig.AssemblyViewConfigItems.Add(newItem);
                }
            }
            catch
            {
            }
        }

        /// <summary>
        /// This is the same as AddNewItem but for sheet rows, and it also hooks the row through
        /// OnNewItemAdded.
        /// </summary>
        private void AddNewItemSheet(DefaultWorkShopmanager c, AssemblyViewSheetConfigItem newItem, int index = -1)
        {
            try
            {
                InitNewItemBeforeAdd(c, newItem);

                if (index != -1)
                {
                    c.AssemblyViewsConfig.AssemblyViewConfigItems.Insert(index, newItem);
                }
                else
                {
                    c.AssemblyViewsConfig.AssemblyViewConfigItems.Add(newItem);
                }

                OnNewItemAdded(c, newItem);
            }
            catch
            {
            }
        }

        #region Helpers

        /// <summary>
        /// Connects a row that has just been added to its configuration.
        /// </summary>
        private void OnNewItemAdded(DefaultWorkShopmanager c, AssemblyViewConfigItem newItem)
        {
            try
            {
                // Removing the handler before adding it makes repeated calls for the same row
                // leave one subscription, not several.
                newItem.PropertyChanged -= c.OnItemPropertyChanged;
                newItem.PropertyChanged += c.OnItemPropertyChanged;
                // Rows of the Invalid type, or any row when there is no document, skip the
                // uniqueness check, and the check's result is not used here.
                if (newItem.AssemblieViewType != RevitAssemblyViewType.Invalid && Doc != null)
                {
                        c.AssemblyViewsConfig.IsAllItemsUniquelyComparable(Doc, c.ConfigurationName);
                }
            }
            catch
            {
            }
        }

        /// <summary>
        /// The template sources always come from the first row of the list, not the selected one.
        /// An empty list has no first row: the item then takes the document's templates, as the
        /// rows of a configuration read from its file do.
        /// </summary>
        private static void InitNewItemBeforeAdd(DefaultWorkShopmanager c, AssemblyViewConfigItem newItem)
        {
            if (c.AssemblyViewsConfig.AssemblyViewConfigItems.Count == 0)
            {
                Document doc = c.AssemblyViewsConfig.Doc;
                newItem.SetDoc(doc);
                newItem.ViewTemplate.SetAllViewTemplates(doc, AssemblyViewConfig.InitAllViewTemplates(doc), newItem.AssemblieViewType);
                List<VM.ElementAndIdAndName> tags = TagTemplateConfigItem.GetAllTagTemplatesInDocument(doc);
                newItem.TagTemplate.SetAllTemplates(tags, doc);
                newItem.TagTemplateSecond.SetAllTemplates(tags, doc);
                newItem.TagTemplateThird.SetAllTemplates(tags, doc);
                newItem.DimensioningTemplate.SetAllTemplates(DimensioningConfigItem.GetAllDimensioningConfigs(doc));
                return;
            }

            // From here on, the document and every template list come from the first row and are
            // shared with it.
            newItem.SetDoc(c.AssemblyViewsConfig.AssemblyViewConfigItems.First()._doc);
            newItem.ViewTemplate.SetAllViewTemplates(c.AssemblyViewsConfig.AssemblyViewConfigItems.First()._doc, c.AssemblyViewsConfig.AssemblyViewConfigItems.First().ViewTemplate.AllViewTemplates, newItem.AssemblieViewType);
            try
            {
                newItem.ViewTypeTemplate.SetTemplates(c.AssemblyViewsConfig.AssemblyViewConfigItems.First().ViewTypeTemplate.AllTemplates, c.AssemblyViewsConfig.AssemblyViewConfigItems.First()._doc);
            }
            catch (Exception)
            {
            }

            try
            {
                // Missing tag and dimensioning template objects are created first, so that
                // SetAllTemplates has an object to fill.
                if (newItem.TagTemplate == null)
                {
                    newItem.TagTemplate = new TagTemplateConfigItem();
                }
                newItem.TagTemplate.SetAllTemplates(c.AssemblyViewsConfig.AssemblyViewConfigItems.First().TagTemplate.AllTemplates, c.AssemblyViewsConfig.AssemblyViewConfigItems.First()._doc);

                if (newItem.TagTemplateSecond == null)
                {
                    newItem.TagTemplateSecond = new TagTemplateConfigItem();
                }
                newItem.TagTemplateSecond.SetAllTemplates(c.AssemblyViewsConfig.AssemblyViewConfigItems.First().TagTemplateSecond.AllTemplates, c.AssemblyViewsConfig.AssemblyViewConfigItems.First()._doc);

                if (newItem.TagTemplateThird == null)
                {
                    newItem.TagTemplateThird = new TagTemplateConfigItem();
                }
                newItem.TagTemplateThird.SetAllTemplates(c.AssemblyViewsConfig.AssemblyViewConfigItems.First().TagTemplateThird.AllTemplates, c.AssemblyViewsConfig.AssemblyViewConfigItems.First()._doc);
            }
            catch (Exception)
            {
            }
            // This step sits outside any try, so a failure here reaches the caller's catch.
            if (newItem.DimensioningTemplate == null)
            {
                newItem.DimensioningTemplate = new DimensioningConfigItem();
            }

            newItem.DimensioningTemplate.SetAllTemplates(c.AssemblyViewsConfig.AssemblyViewConfigItems.First().DimensioningTemplate.AllTemplates);
        }
        #endregion Helpers
    }
}
