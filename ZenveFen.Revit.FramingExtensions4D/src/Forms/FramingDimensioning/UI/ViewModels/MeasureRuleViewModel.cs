/*
 * Fans one dimensioning rule out to the child editors, each of which edits one part of it, and
 * keeps the rule-dependent lists in step. Everything flows through SetRule, which also recurses
 * into InnerMeasureRules, so that list must be filled before the rule is set, or inner editors
 * receive nothing. The child view models and repositories are injected once and kept for the life
 * of the instance; only Rule, DimensionGroups and AvailableParameterFilters change.
 */
using System.Collections.Generic;
using System.Linq;
using Autodesk.Revit.DB;
using Prism.Events;
using ZenveFen.Common.Filtering.Interfaces;
using ZenveFen.Common.Model;
using ZenveFen.Repository.Repositories.Interfaces;
using ZenveFen.Revit.FramingDimensioning.BusinessLogic.Model.Rule.Enumerations;
using ZenveFen.Revit.FramingExtensions4D.Forms.FramingDimensioning.UI.Events;
using ZenveFen.Revit.FramingExtensions4D.Forms.FramingDimensioning.UI.ModelWrappers;
using ZenveFen.Revit.FramingExtensions4D.Forms.FramingDimensioning.UI.ViewModels.TextNotes;
using ZenveFen.Revit.WPFStyles.Base;

namespace ZenveFen.Revit.FramingExtensions4D.Forms.FramingDimensioning.UI.ViewModels
{
    /// <summary>
    /// The editors of one dimensioning rule: its common settings, text notes and the measure
    /// details of each view type. The window's own view model follows the rule chosen in the tree
    /// (MeasureRuleChangeEvent), and hands each inner rule of a nested rule to its inner view
    /// model; a nested one gets its rule that way only.
    /// </summary>
    public class MeasureRuleViewModel : BindableBase
    {
        /// <summary>
        /// Either repository may be null; SetRule then falls back to empty lists.
        /// </summary>
        private readonly IGetRepositoryWithCategory<DisplayModel<HashSet<int>>> _dimensionGroupRepository;
        private readonly IGetRepositoryWithCategory<IFilterBy<Element, Parameter, object>> _availableParameterFiltersRepository;
        private MeasureRuleWrapper _rule;
        /// <summary>
        /// Starts empty so bindings see a list, not null, before the first rule arrives.
        /// </summary>
        private List<DisplayModel<HashSet<int>>> _dimensionGroups = new List<DisplayModel<HashSet<int>>>();
        private List<IFilterBy<Element, Parameter, object>> _availableParameterFilters = new List<IFilterBy<Element, Parameter, object>>();

        public MeasureRuleViewModel(CommonMeasureDetailsViewModel commonDetailsViewModel,
            MainTextNoteSettingsViewModel textNoteSettingsViewModel,
            MeasureDetailsViewModel horizontalViewModel, MeasureDetailsViewModel verticalViewModel,
            MeasureDetailsViewModel sectionViewModel, MeasureDetailsViewModel diagonalViewModel,
            IGetRepositoryWithCategory<DisplayModel<HashSet<int>>> dimensionGroupRepository,
            IGetRepositoryWithCategory<IFilterBy<Element, Parameter, object>> availableParameterFiltersRepository,
            IEventAggregator eventAggregator, bool isNested)
        {
            CommonDetailsViewModel = commonDetailsViewModel;
            TextNoteSettingsViewModel = textNoteSettingsViewModel;
            HorizontalViewModel = horizontalViewModel;
            VerticalViewModel = verticalViewModel;
            SectionViewModel = sectionViewModel;
            DiagonalViewModel = diagonalViewModel;
            _dimensionGroupRepository = dimensionGroupRepository;
            _availableParameterFiltersRepository = availableParameterFiltersRepository;
            // A nested instance must not subscribe: the event carries the outer rule, which would
            // overwrite the inner rule its parent hands it. A null aggregator leaves even the
            // top-level instance without a subscription.
            if (!isNested)
                eventAggregator?.GetEvent<MeasureRuleChangeEvent>().Subscribe(SetRule);
        }

        public CommonMeasureDetailsViewModel CommonDetailsViewModel { get; }

        public MainTextNoteSettingsViewModel TextNoteSettingsViewModel { get; }

        public MeasureDetailsViewModel HorizontalViewModel { get; }

        public MeasureDetailsViewModel VerticalViewModel { get; }

        public MeasureDetailsViewModel SectionViewModel { get; }

        public MeasureDetailsViewModel DiagonalViewModel { get; }

        /// <summary>
        /// The view models of the inner rules of a nested rule, by position.
        /// </summary>
        public List<MeasureRuleViewModel> InnerMeasureRules { get; set; }

        public MeasureRuleWrapper Rule
        {
            get => _rule;
            // Set only in SetRule, so Rule always matches what the child editors were given.
            private set => SetProperty(ref _rule, value);
        }

        public List<DisplayModel<HashSet<int>>> DimensionGroups
        {
            get => _dimensionGroups;
            private set => SetProperty(ref _dimensionGroups, value);
        }

        public List<IFilterBy<Element, Parameter, object>> AvailableParameterFilters
        {
            get => _availableParameterFilters;
            private set => SetProperty(ref _availableParameterFilters, value);
        }

        /// <summary>
        /// Shows the rule in the editors: each measure details editor gets the details of its view
        /// type; the lists follow the rule's category.
        /// </summary>
        public void SetRule(MeasureRuleWrapper rule)
        {
            // A null rule clears every child model, but the categories and lists set below keep
            // their previous values.
            Rule = rule;
            CommonDetailsViewModel.Model = rule?.CommonMeasureDetails;
            TextNoteSettingsViewModel.Model = rule?.GeneralTextNoteSettings;
            // With a rule holding only Horizontal and Section details, the vertical and diagonal
            // editors get null.
            HorizontalViewModel.Model = DetailsOf(rule, ElementViewType.Horizontal);
            VerticalViewModel.Model = DetailsOf(rule, ElementViewType.Vertical);
            SectionViewModel.Model = DetailsOf(rule, ElementViewType.Section);
            DiagonalViewModel.Model = DetailsOf(rule, ElementViewType.Diagonal);
            // The category-based steps need the underlying model, so a wrapper with a null Model
            // skips them just as a null rule does.
            if (rule?.Model != null)
            {
                foreach (var details in new[] { HorizontalViewModel, VerticalViewModel, SectionViewModel, DiagonalViewModel })
                    details.SetCategory(rule.Category);
                // A null repository or a null result gives an empty list, so these lists are never
                // set to null here.
                DimensionGroups = _dimensionGroupRepository?.GetForCatagory(rule.Category) ?? new List<DisplayModel<HashSet<int>>>();
                AvailableParameterFilters = _availableParameterFiltersRepository?.GetForCatagory(rule.Category) ?? new List<IFilterBy<Element, Parameter, object>>();
            }
            if (InnerMeasureRules != null && rule?.InnerMeasureRules != null)
            {
                // Inner view models and inner rules are paired by index up to the shorter list.
                // With 3 view models and 2 inner rules, the third view model keeps whatever rule
                // it had.
                for (int i = 0; i < InnerMeasureRules.Count && i < rule.InnerMeasureRules.Count; i++)
                    InnerMeasureRules[i].SetRule(rule.InnerMeasureRules[i]);
            }
        }

        private static MeasureDetailsWrapper DetailsOf(MeasureRuleWrapper rule, ElementViewType viewType)
        {
            // Only the first details entry of a view type is used; a null rule or a null list
            // gives null.
            return rule?.MeasureDetails?.FirstOrDefault(details => details.ViewType == viewType);
        }
    }
}
