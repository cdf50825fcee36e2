/*
 * Represents one row of the export-configuration mapping: an item of type T with its chosen
 * ExportConfiguration, the configurations it may choose from, and optional child rows. Values
 * shown for the row are read by casting the item to a Revit Element; for a T that isn't an
 * Element, that cast gives null. Selecting a row publishes its element through
 * ElementsSelectionChangedEvent on the shared event aggregator. Assigning child rows can lift a
 * configuration that all children share up to the row itself.
 */
using System.Collections.Generic;
using ZenveFen.BimCore.Models.Parameters;
using ZenveFen.Revit.WPFStyles.Base;
using Prism.Events;
using ZenveFen.ElementExtentions.StorageClasses.CNC;
using System.Collections.ObjectModel;
using Autodesk.Revit.DB;

namespace ZenveFen.CncWood.ExporterConfiguration.ExportConfigMapping
{
    public class ExportConfigMappingEntryViewModel<T> : BindableBase
    {
        private IEventAggregator _eventAggregator;

        private List<ExportConfiguration> _availableConfigurations;
        public List<ExportConfiguration> AvailableConfigurations
        {
            get => _availableConfigurations;
            set => SetProperty(ref _availableConfigurations, value);
        }

        private ExportConfiguration _currentConfig;
        public ExportConfiguration CurrentConfig
        {
            get => _currentConfig;
            set => SetProperty(ref _currentConfig, value);
        }

        private bool _isSelected;
        public bool IsSelected
        {
            get => _isSelected;
            set
            {
                SetProperty(ref _isSelected, value);

                // Only a change to true publishes, so deselecting sends nothing and listeners keep
                // the last selection. Publishing errors are swallowed and do not propagate out of
                // the setter.
                if (value == true)
                {
                    try
                    {
                        _eventAggregator?.GetEvent<ElementsSelectionChangedEvent>().Publish(new List<Element>() { E as Element });
                    }
                    catch { }
                }
            }
        }

        private ParamInfo _cncConfigParam;
        public object AssignedCncConfigByParam
        {
            // Reads through the ParamInfo indexer with the row's element and true. It is evaluated
            // on each read and has no backing field of its own.
            get => _cncConfigParam[E as Element, true];
        }


        public object MarkValue
        {
            get => CNCElementCollection.GetFM_SortMark(E as Element, false);
        }

        public T E { get; set; }
        public List<T> SubElements { get; set; }

        private ObservableCollection<ExportConfigMappingEntryViewModel<T>> _subItems;
        public ObservableCollection<ExportConfigMappingEntryViewModel<T>> SubItems
        {
            get => _subItems;
            set
            {
                SetProperty(ref _subItems, value);
                // Lifts a shared configuration to the parent: children with A, A, A make the
                // parent A, while A, A, B stop at the first mismatch and leave the parent
                // unchanged. An empty collection also leaves the parent unchanged, as does one
                // whose children all lack a configuration. Children without a configuration that
                // come before the first one with a configuration are skipped; after that, a child
                // without one counts as a mismatch. This check runs only when the collection is
                // assigned, so later changes to a child's CurrentConfig are not reflected.
                if (_subItems != null)
                {
                    bool same = true;
                    ExportConfiguration config = null;
                    foreach (ExportConfigMappingEntryViewModel<T> subItem in _subItems)
                    {
                        if (config == null)
                        {
                            config = subItem.CurrentConfig;
                        }
                        else
                        {
                            // Uses the != operator, so this is reference comparison unless
                            // ExportConfiguration overloads it.
                            if (config != subItem.CurrentConfig)
                            {
                                same = false;
                                break;
                            }
                        }
                    }

                    if (same == true && config != null)
                    {
                        CurrentConfig = config;
                    }
                }
            }
        }

        public ExportConfigMappingEntryViewModel(IEventAggregator eventAggregator, T e, List<ExportConfiguration> availableConfigurations, ExportConfiguration currentConfiguration, ParamInfo cncConfigParam)
        {
            _eventAggregator = eventAggregator;
            E = e;
            AvailableConfigurations = availableConfigurations;
            CurrentConfig = currentConfiguration;
            _cncConfigParam = cncConfigParam;
        }

        /// <summary>
        /// Used for top-level rows. It keeps the raw children in SubElements but builds no child
        /// rows; the caller assigns those through SubItems.
        /// </summary>
        public ExportConfigMappingEntryViewModel(IEventAggregator eventAggregator, ItemWithSubItems<T> e, List<ExportConfiguration> availableConfigurations, ExportConfiguration currentConfiguration, ParamInfo cncConfigParam)
        {
            _eventAggregator = eventAggregator;
            E = e.Item;
            SubElements = e.SubItems;
            AvailableConfigurations = availableConfigurations;
            CurrentConfig = currentConfiguration;
            _cncConfigParam = cncConfigParam;
        }
    }
}
