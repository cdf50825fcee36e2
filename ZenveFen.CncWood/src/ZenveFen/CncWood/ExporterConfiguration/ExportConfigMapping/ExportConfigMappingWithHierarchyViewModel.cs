/*
 * Drives a view that lists items with their child items and lets the user choose an
 * ExportConfiguration for each row. The constructor subscribes to ElementsSelectionChangedEvent,
 * so selecting a row sets which elements the highlight command will show in Revit. Items is empty
 * until ViewLoaded runs, which loads configurations from the repository, picks the starting
 * configuration, and builds one parent row with child rows for each supplied item. OK sets
 * VmResult to OK and closes with true, while Close closes with false and leaves VmResult as it
 * was.
 */
using ZenveFen.BimCore.Models.Parameters;
using ZenveFen.Common.ValueProviders.Implementations.ParameterValues.String;
using ZenveFen.Common.ValueProviders.Implementations.Parameters;
using ZenveFen.ElementExtentions;
using ZenveFen.Revit.WPFStyles.Base;
using Prism.Events;
using System.Windows.Input;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using Autodesk.Revit.DB;
using System.Linq;
using ZenveFen.Repository.Common;
using ZenveFen.Utilities;
using ZenveFen.ElementUtils;

namespace ZenveFen.CncWood.ExporterConfiguration.ExportConfigMapping
{
    /// <summary>
    /// Pairs one item with the items shown beneath it. ViewLoaded iterates SubItems directly, so
    /// this list must not be null.
    /// </summary>
    public class ItemWithSubItems<T>
    {
        public T Item { get; set; }
        public List<T> SubItems { get; set; }

        public ItemWithSubItems(T item, List<T> subItems)
        {
            Item = item;
            SubItems = subItems;
        }
    }
    public class ExportConfigMappingWithHierarchyViewModel<T> : ViewModelBaseWithUIValidation
    {
        private List<ItemWithSubItems<T>> _elements = null;
        private List<Element> _selectedElementsForHighlight = null;

        private ObservableCollection<ExportConfigMappingEntryViewModel<T>> _items;
        public ObservableCollection<ExportConfigMappingEntryViewModel<T>> Items
        {
            get => _items;
            set => SetProperty(ref _items, value);
        }

        private bool _anySelected;
        public bool AnySelected
        {
            get => _anySelected;
            set => SetProperty(ref _anySelected, value);
        }

        public ICommand HighlightElementsCommand { get; private set; }
        public ICommand OkCommand { get; private set; }
        public ICommand CloseCommand { get; private set; }

        private ParamInfo _configurationParameter;
        private IEventAggregator _eventAggregator;
        private DocumentContainer _docH;
        private string _cncExportConfigurationParameterName;

        public ExportConfigMappingWithHierarchyViewModel(IEventAggregator eventAggregator, DocumentContainer docH,
                                                            List<ItemWithSubItems<T>> elements, string cncExportConfigurationParameterName)
        {
            _eventAggregator = eventAggregator;
            _docH = docH;
            _elements = elements;
            _cncExportConfigurationParameterName = cncExportConfigurationParameterName;
            OkCommand = new RelayCommandWithRS(ExecuteOkCommand, CanExecuteOkCommand);
            CloseCommand = new RelayCommand(ExecuteCloseCommand);

            HighlightElementsCommand = new RelayCommand(ExecuteHighlightElementsCommand);
            // This subscription is the only link from row selection to the highlight command's
            // element list. The rows publish through the same aggregator that ViewLoaded passes to
            // them.
            _eventAggregator.GetEvent<ElementsSelectionChangedEvent>().Subscribe(ElementsSelectionChanged);
        }

        private void ElementsSelectionChanged(IEnumerable<Element> items)
        {
            // Copies the published sequence into a list, and null clears it. AnySelected becomes
            // false for null or an empty set.
            _selectedElementsForHighlight = (items != null) ? items.ToList() : null;

            AnySelected = !_selectedElementsForHighlight.IsNullOrEmptyIList();
        }

        public override void ViewLoaded()
        {
            // Every row shares this one ParamInfo, built from the parameter name given to the
            // constructor.
            _configurationParameter = new ParamInfo()
            {
                ParameterProvider = new StringByParamValueProvider(new ParameterInstanceOrTypeByParameterNameProvider(_cncExportConfigurationParameterName))
            };

            ExportConfigRepository r = new ExportConfigRepository(Core.GetActiveConfigurationsLocation());
            List<ExportConfiguration> availableConfigs = r.GetConfigBaseInfo(false);

            // A default configuration is created only when the repository reports exactly zero
            // configurations; if Configurations is null, the comparison is false and nothing is
            // added. Persist failures are ignored, so the new configuration is still offered even
            // if it isn't saved.
            if (r.Configurations?.Count() == 0)
            {
                ExportConfiguration config = new ExportConfiguration();
                config.IsPredefinedConfig = true;
                config.ConfigurationName = "Default Configuration";
                try { config.Persist("Default Configuration"); } catch { }
                availableConfigs.Add(config);
            }

            // The first available configuration is the fallback, and the repository's default
            // replaces it when its GUID matches an entry. If the list is empty, currentConfig
            // stays null.
            ExportConfiguration currentConfig = availableConfigs.FirstOrDefault();
            DeserializedObjectFromFile<ExportConfiguration> defaultConfigFromRepo = r.GetDefaultConfig();
            ExportConfiguration defaultConfig = defaultConfigFromRepo == null ? null : defaultConfigFromRepo.Item;

            if (defaultConfig != null && availableConfigs.Any(x => x.GUID == defaultConfig.GUID))
            {
                currentConfig = availableConfigs.Find(x => x.GUID == defaultConfig.GUID);
            } 

            List<ExportConfigMappingEntryViewModel<T>> items = new List<ExportConfigMappingEntryViewModel<T>>();
            foreach (ItemWithSubItems<T> item in _elements)
            {
                // Parent and children all start on the same configuration, so the SubItems
                // assignment below finds them equal and sets the parent to it again. Child rows
                // exist only for entries in the item's SubItems list.
                ExportConfigMappingEntryViewModel<T> mainItem = new ExportConfigMappingEntryViewModel<T>(_eventAggregator, item, availableConfigs, currentConfig, _configurationParameter);

                List<ExportConfigMappingEntryViewModel<T>> subItems = new List<ExportConfigMappingEntryViewModel<T>>();
                foreach (T subItem in item.SubItems)
                {
                    subItems.Add(new ExportConfigMappingEntryViewModel<T>(_eventAggregator, subItem, availableConfigs, currentConfig, _configurationParameter));
                }

                mainItem.SubItems = new ObservableCollection<ExportConfigMappingEntryViewModel<T>>(subItems);

                items.Add(mainItem);
            }

            // Assigned once the whole list is built, so the view receives a single new collection
            // and not one change per row.
            Items = new ObservableCollection<ExportConfigMappingEntryViewModel<T>>(items);
        }

        private bool CanExecuteHighlightElementsCommand(object obj)
        {
            try
            {
                return !_uiErrors.Any() && !_selectedElementsForHighlight.IsNullOrEmptyIList();
            }
            catch { }

            return false;
        }
        private void ExecuteHighlightElementsCommand(object obj)
        {
            try
            {
                // Does nothing when no row has been selected. Failures while selecting or
                // refreshing the view are swallowed.
                if (!_selectedElementsForHighlight.IsNullOrEmptyIList())
                {
                    _selectedElementsForHighlight.ShowAndSelectElements();
                    _docH.RegenerateWithRefreshActiveView();
                }
            }
            catch
            {
            }
        }

        private bool CanExecuteOkCommand(object obj)
        {
            // OK is allowed only while _uiErrors holds no validation errors.
            return !_uiErrors.Any();
        }

        private void ExecuteOkCommand(object obj)
        {
            VmResult = ViewModelResult.OK;
            CloseView(true);
        }

        private void ExecuteCloseCommand(object obj)
        {
            // Closes with false and does not touch VmResult.
            CloseView(false);
        }
    }
}
