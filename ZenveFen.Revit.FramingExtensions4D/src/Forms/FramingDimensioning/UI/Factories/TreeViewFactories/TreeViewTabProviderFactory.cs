/*
 * Builds the tab view models for the tree-view form that configures measure rules. A single rule
 * gets a flat tab list: common settings, then text-note settings when enabled, then one tab per
 * measure detail, bound to a view model chosen by that detail's view type. Several rules get one
 * outer tab per rule, each wrapping such a flat list bound to its own inner rule view model. The
 * factory creates these view models itself and keeps them across calls, so later calls rebind the
 * same objects. Building tabs also writes each tab's title back into the rule's details.
 */
namespace ZenveFen.Revit.FramingExtensions4D.Forms.FramingDimensioning.UI.Factories.TreeViewFactories
{
    using System.Collections.Generic;
    using System.Linq;
    using ZenveFen.Common.Filtering.Interfaces;
    using ZenveFen.Common.Model;
    using ZenveFen.CommonControls.UI.TreeConfiguration.Classes.Interfaces;
    using ZenveFen.Repository.Repositories.Interfaces;
    using ZenveFen.Revit.FramingDimensioning.BusinessLogic.DataRepositories;
    using ZenveFen.Revit.FramingDimensioning.BusinessLogic.Model.Rule;
    using ZenveFen.Revit.FramingDimensioning.BusinessLogic.Model.Rule.Enumerations;
    using ZenveFen.Revit.FramingDimensioning.Common.Factories;
    using ZenveFen.Revit.FramingExtensions4D.Forms.FramingDimensioning.UI.Factories.FactoryModels;
    using ZenveFen.Revit.FramingExtensions4D.Forms.FramingDimensioning.UI.ViewModels;
    using ZenveFen.Revit.FramingExtensions4D.Forms.FramingDimensioning.UI.ViewModels.TextNotes;
    using ZenveFen.Revit.FramingExtensions4D.Forms.FramingDimensioning.UI.ViewModels.TreeViewModels;
    using Autodesk.Revit.DB;
    using JetBrains.Annotations;
    using Prism.Events;

    public class TreeViewTabProviderFactory
        : IFactory<IEnumerable<ITreeViewTabProvider>, MeasureRule>
    {
        /// <summary>
        /// Static and shared by every instance, these maps turn a view type into a tab title. The
        /// static constructor fills them once.
        /// </summary>
        private static IDictionary<ElementViewType, string> _tabNamesMap;
        private static IDictionary<ElementViewType, string> _pointBaseDetailsTabNamesMap;

        private readonly IGetRepositoryWithMaybe<DisplayModel> _dimensionTypesRepository;
        private readonly IGetRepositoryWithMaybe<DisplayModel> _textNotesTypesRepository;
        private readonly IGetRepositoryWithCategory<DisplayModel> _textNoteParametersRepository;
        private readonly IGetRepositoryWithMaybe<DisplayModel> _filtersRepository;
        private readonly IGetRepositoryWithCategory<IFilterBy<Element, Parameter, object>>
            _availableParameterFiltersRepository;

        private readonly IGetRepositoryWithCategory<DisplayModel<HashSet<int>>> _dimensionGroupRepository;
        private IFactory<MeasureRuleViewModel, StandardViewModelFactoryModel> _measureRuleViewModelFactory;
        /// <summary>
        /// Routes each view type to one of the four detail view models of _measureRuleViewModel. A
        /// view type outside these four keys makes the lookup throw.
        /// </summary>
        private IDictionary<ElementViewType, MeasureDetailsViewModel> _viewTypeToViewModelMap;
        private TreeViewTabViewModel[] _treeViewTabViewModels;
        private readonly IEventAggregator _eventAggregator;

        /// <summary>
        /// Root view model behind every single-rule tab list. Its InnerMeasureRules list holds the
        /// separate view models used by nested per-rule tabs.
        /// </summary>
        private MeasureRuleViewModel _measureRuleViewModel;
        /// <summary>
        /// When false, no text-note tab is added, and every detail view model is built with the
        /// same flag.
        /// </summary>
        private readonly bool _displayTextNoteSettings;

        /// <summary>
        /// Runs once, before the type is first used, so the name maps are filled before any
        /// instance reaches GetName.
        /// </summary>
        static TreeViewTabProviderFactory()
        {
            InitializeStatic();
        }

        public TreeViewTabProviderFactory(
            [NotNull] IDimensionTypesRepository dimensionTypesRepository,
            [NotNull] IGetRepositoryWithMaybe<DisplayModel> filtersRepository,
            [NotNull] IGetRepositoryWithCategory<IFilterBy<Element, Parameter, object>>
                availableParameterFiltersRepository,
            [NotNull] IGetRepositoryWithCategory<DisplayModel<HashSet<int>>> dimensionGroupRepository,
            [NotNull] IEventAggregator eventAggregator,
            [NotNull] IGetRepositoryWithMaybe<DisplayModel> textNotesTypesRepository,
            [NotNull] IGetRepositoryWithCategory<DisplayModel> textNoteParametersRepository,
            bool displayTextNoteSettings = true)
        {
            _displayTextNoteSettings = displayTextNoteSettings;
            _dimensionTypesRepository = dimensionTypesRepository;
            _textNotesTypesRepository = textNotesTypesRepository;
            _dimensionGroupRepository = dimensionGroupRepository;
            _filtersRepository = filtersRepository;
            _availableParameterFiltersRepository = availableParameterFiltersRepository;
            _eventAggregator = eventAggregator;
            _textNoteParametersRepository = textNoteParametersRepository;

            // Must run after every field above is assigned, because the view models it builds
            // capture these repositories, the event aggregator and the flag.
            Initialize();
        }

        /// <summary>
        /// Always yields the flat tab list bound to the root view model.
        /// </summary>
        public IEnumerable<ITreeViewTabProvider> Create(MeasureRule helper)
        {
            return CreateTabProviders(helper);
        }

        public IEnumerable<ITreeViewTabProvider> Create(IEnumerable<MeasureRule> rules)
        {
            // Exactly one rule takes the single-rule path, so no outer "Dimension" tab is made.
            // Zero rules reach the nested path, which still pads the inner list and returns an
            // empty list. Count() enumerates the sequence, and the nested path enumerates it
            // again.
            if (rules.Count() == 1)
            {
                return CreateTabProviders(rules.FirstOrDefault());
            }

            return CreateTabProviders(rules);
        }

        /// <summary>
        /// Each call binds to the same _measureRuleViewModel, so building tabs for another rule
        /// reuses the settings objects from the previous one.
        /// </summary>
        private IEnumerable<TreeViewTabViewModel> CreateTabProviders(
            MeasureRule rule)
        {
            return CreateNonNestedRuleTabProviders(rule);
           
        }

        /// <summary>
        /// Each rule is paired by position with an inner view model; at least ten inner view models
        /// are kept, and one more for each rule beyond ten.
        /// </summary>
        public IEnumerable<TreeViewTabViewModel>
            CreateTabProviders(IEnumerable<MeasureRule> rules)
        {
            var tabProviders = new List<TreeViewTabViewModel>();

            // The list is created on the first nested call and kept, so later calls find the
            // entries that earlier calls added.
            if (_measureRuleViewModel.InnerMeasureRules == null)
            {
                _measureRuleViewModel.InnerMeasureRules = new List<MeasureRuleViewModel>();
            }

            // Pads the inner list up to ten entries, or one per rule if more; existing entries are
            // kept, so edits in earlier nested tabs survive later calls.
            var innerCount = System.Math.Max(10, rules.Count());
            if (_measureRuleViewModel.InnerMeasureRules.Count < innerCount)
            {
                // Appends only the missing entries, starting at the current count. Example: a
                // first call with 3 rules builds 10 entries, and a later call with 12 rules adds
                // 2, for 12. Each new entry is built like the root view model but passes true as
                // its last argument.
                for (var i = _measureRuleViewModel.InnerMeasureRules.Count; i < innerCount; i++)
                {
                    _measureRuleViewModel.InnerMeasureRules
                        .Add(new MeasureRuleViewModel(
                            new CommonMeasureDetailsViewModel(new GroupingViewModel(),
                                new FilteringViewModel(_filtersRepository),
                                _dimensionTypesRepository, _eventAggregator),
                            new MainTextNoteSettingsViewModel(_textNotesTypesRepository),
                            new MeasureDetailsViewModel(new GroupingViewModel(), _dimensionTypesRepository,
                                _textNoteParametersRepository, _displayTextNoteSettings), new MeasureDetailsViewModel(
                                new GroupingViewModel(), _dimensionTypesRepository,
                                _textNoteParametersRepository, _displayTextNoteSettings),
                            new MeasureDetailsViewModel(new GroupingViewModel(), _dimensionTypesRepository,
                                _textNoteParametersRepository, _displayTextNoteSettings),
                            new MeasureDetailsViewModel(new GroupingViewModel(), _dimensionTypesRepository,
                                _textNoteParametersRepository, _displayTextNoteSettings), _dimensionGroupRepository,
                            _availableParameterFiltersRepository, _eventAggregator, true));
                }
            }

            // j pairs each rule with the inner view model at the same index and numbers the title
            // from one. For example, the third rule gets " Dimension 3", with its leading space,
            // and InnerMeasureRules[2].
            int j = 0;
            foreach (var rule in rules)
            {
                // Each outer tab wraps the flat list built for its rule against its own inner view
                // model and also records the rule itself.
                tabProviders.Add(new TreeViewTabViewModel(
                    CreateNonNestedRuleTabProviders(rule, _measureRuleViewModel.InnerMeasureRules[j], true),
                    " Dimension " + (j + 1))
                    {TAG = "DimensionsTabsInTab", Rule = rule});
                j++;
            }

            return tabProviders;
           
        }

        /// <summary>
        /// Flat list for one rule, bound to the root view model. Common settings come first,
        /// text-note settings second when enabled, then the detail tabs in the order of
        /// rule.MeasureDetails.
        /// </summary>
        private IEnumerable<TreeViewTabViewModel> CreateNonNestedRuleTabProviders(
            MeasureRule rule, bool isFromNested = false)
        {
            var tabProviders = new List<TreeViewTabViewModel>();
            
                tabProviders = new List<TreeViewTabViewModel>()
                {
                    new TreeViewTabViewModel(
                        _measureRuleViewModel.CommonDetailsViewModel, "Common Settings")
                    {
                        TAG = "MeasureRuleDetailsView"
                    }
                };

                if (_displayTextNoteSettings)
                {
                    tabProviders.Add(
                        new TreeViewTabViewModel(_measureRuleViewModel.TextNoteSettingsViewModel,
                            "Text Note Settings")
                        {
                            TAG = "TextNotesMainView"
                        });
                }

                // Two details with the same view type get two tabs backed by one shared view
                // model, because the lookup is by view type.
                foreach (var details in rule.MeasureDetails)
                {
                    var item = new TreeViewTabViewModel(_viewTypeToViewModelMap[details.ViewType],
                        GetName(rule, details.ViewType));
                    {
                        item.TAG = "MeasureDetailsView";
                    }
                    // Writes the chosen title back onto the detail, so after this call the rule's
                    // detail names match its tab titles.
                    details.Name = item.DisplayName;
                    tabProviders.Add(item);
                     
                }

                return tabProviders;
           
        }
        
        /// <summary>
        /// Same layout as the overload above, but it binds to the given inner view model, so each
        /// nested rule edits its own settings objects.
        /// </summary>
        private IEnumerable<TreeViewTabViewModel> CreateNonNestedRuleTabProviders(
            MeasureRule rule, MeasureRuleViewModel vm, bool isFromNested = false)
        {
            var tabProviders = new List<TreeViewTabViewModel>();
            
                tabProviders = new List<TreeViewTabViewModel>()
                {
                    new TreeViewTabViewModel(
                        vm.CommonDetailsViewModel, "Common Settings")
                    {
                        TAG = "MeasureRuleDetailsView"
                    }
                };

                if (_displayTextNoteSettings)
                {
                    tabProviders.Add(
                        new TreeViewTabViewModel(vm.TextNoteSettingsViewModel,
                            "Text Note Settings")
                        {
                            TAG = "TextNotesMainView"
                        });
                }

                // Built on each call from vm, mirroring what _viewTypeToViewModelMap does for the
                // root view model.
                var vmMap = new Dictionary<ElementViewType, MeasureDetailsViewModel>()
                {
{ElementViewType.Horizontal, vm.HorizontalViewModel},
                   {ElementViewType.Vertical, vm.VerticalViewModel},
                                      {ElementViewType.Section, vm.SectionViewModel},
                                      {ElementViewType.Diagonal, vm.DiagonalViewModel},
                };
                foreach (var details in rule.MeasureDetails)
                {
                    var item = new TreeViewTabViewModel(vmMap[details.ViewType],
                        GetName(rule, details.ViewType));
                    {
                        item.TAG = "MeasureDetailsView";
                    }
                    details.Name = item.DisplayName;
                    tabProviders.Add(item);
                     
                }

                return tabProviders;
           
        }
        

        /// <summary>
        /// Checks run in a fixed order, and the first match wins. Example: a non-point-based rule
        /// with two details gets "Element Sections" for Section. A one-detail Parts rule gets
        /// "Front View" for Horizontal. A one-detail rule of another category gets "Elements In
        /// View" for Section unless IsPointBaseDetails matched first.
        /// </summary>
        private string GetName(MeasureRule rule, ElementViewType viewType)
        {
            // A non-point-based rule with several details always takes the general names, even in
            // the Parts category.
            if (!rule.IsPointBased && rule.MeasureDetails.Length > 1)
            {
                return _tabNamesMap[viewType];
            }

            // Only Horizontal and Section are renamed for parts. Other view types fall through to
            // the checks below.
            if (rule.Category == (int)BuiltInCategory.OST_Parts)
            {
                if (viewType == ElementViewType.Horizontal)
                {
                    return "Front View";
                }

                if (viewType == ElementViewType.Section)
                {
                    return "Section View";
                }
            }

            // The face-based map has an entry for all four view types, so this lookup cannot miss
            // for a defined view type.
            if (rule.IsPointBaseDetails())
            {
                return _pointBaseDetailsTabNamesMap[viewType];
            }

            // Reached only by point-based or single-detail rules, because the first check returned
            // for all others. For them, a Section detail is titled by the elements in the view.
            if ((rule.IsPointBased || rule.MeasureDetails.Length == 1) && viewType == ElementViewType.Section)
            {
                return "Elements In View";
            }

            // Fallback for the remaining view types of point-based or single-detail rules.
            return _tabNamesMap[viewType];
        }

        private void Initialize()
        {
            // Builds one common-details, one text-note and four detail view models, each with a
            // fresh GroupingViewModel. It passes false as the last argument, where the inner view
            // models pass true.
            _measureRuleViewModel = new MeasureRuleViewModel(
                new CommonMeasureDetailsViewModel(new GroupingViewModel(), new FilteringViewModel(_filtersRepository),
                    _dimensionTypesRepository, _eventAggregator),
                new MainTextNoteSettingsViewModel(_textNotesTypesRepository),
                new MeasureDetailsViewModel(new GroupingViewModel(), _dimensionTypesRepository,
                    _textNoteParametersRepository, _displayTextNoteSettings), new MeasureDetailsViewModel(
                    new GroupingViewModel(), _dimensionTypesRepository,
                    _textNoteParametersRepository, _displayTextNoteSettings),
                new MeasureDetailsViewModel(new GroupingViewModel(), _dimensionTypesRepository,
                    _textNoteParametersRepository, _displayTextNoteSettings),
                new MeasureDetailsViewModel(new GroupingViewModel(), _dimensionTypesRepository,
                    _textNoteParametersRepository, _displayTextNoteSettings), _dimensionGroupRepository,
                _availableParameterFiltersRepository, _eventAggregator, false);

            // Must come after the root view model is built, because it reads that view model's
            // four detail view models.
            _viewTypeToViewModelMap = new Dictionary<ElementViewType, MeasureDetailsViewModel>()
            {
                {ElementViewType.Horizontal, _measureRuleViewModel.HorizontalViewModel},
                {ElementViewType.Vertical, _measureRuleViewModel.VerticalViewModel},
                {ElementViewType.Section, _measureRuleViewModel.SectionViewModel},
                {ElementViewType.Diagonal, _measureRuleViewModel.DiagonalViewModel}
            };
        }

        private static void InitializeStatic()
        {
            // Both maps cover the same four view types, which GetName relies on for its lookups.
            _tabNamesMap = new Dictionary<ElementViewType, string>()
            {
                {ElementViewType.Horizontal, "Horizontal Elements"},
                {ElementViewType.Vertical, "Vertical Elements"},
                {ElementViewType.Section, "Element Sections"},
                {ElementViewType.Diagonal, "Diagonal Elements"}
            };

            _pointBaseDetailsTabNamesMap = new Dictionary<ElementViewType, string>()
            {
                {ElementViewType.Horizontal, "On Vertical Side Faces"},
                {ElementViewType.Vertical, "On Horizontal Side Faces"},
                {ElementViewType.Diagonal, "On Diagonal Side Faces"},
                {ElementViewType.Section, "On Front Faces"}
            };
            _pointBaseDetailsTabNamesMap = new Dictionary<ElementViewType, string>()
            {
                {ElementViewType.Horizontal, "On Vertical Side Faces"},
                {ElementViewType.Vertical, "On Horizontal Side Faces"},
                {ElementViewType.Diagonal, "On Diagonal Side Faces"},
                {ElementViewType.Section, "On Front Faces"}
            };
        }
    }
}
