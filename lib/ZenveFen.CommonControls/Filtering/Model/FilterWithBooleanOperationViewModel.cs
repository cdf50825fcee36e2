using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using ZenveFen.Common.Filtering.Implementations.FiltersBy;
using ZenveFen.Common.Filtering.Interfaces;
using ZenveFen.CommonControls.Filtering.Implementations.Persistance;

namespace ZenveFen.Common.Filtering.Model
{
    /// <summary>
    /// One filter of a filtering window: the filter-by chosen among those available, how its
    /// value is compared, the criteria, and how it joins the filter before it. It loads from and
    /// turns into the stored rule.
    /// </summary>
    public class FilterWithBooleanOperationViewModel<TElement, TParameter, TValue> : INotifyPropertyChanged
    {
        private IFilterBy<TElement, TParameter, TValue> _selectedFilter;
        private string _criteria = string.Empty;
        private string _criteriaComparerGuid;
        private FilterBooleanOperation _booleanOperation;

        public FilterWithBooleanOperationViewModel(List<IFilterBy<TElement, TParameter, TValue>> availableFilters)
        {
            AvailableFilters = availableFilters ?? new List<IFilterBy<TElement, TParameter, TValue>>();
            _selectedFilter = AvailableFilters.FirstOrDefault();
        }

        public event PropertyChangedEventHandler PropertyChanged;

        public List<IFilterBy<TElement, TParameter, TValue>> AvailableFilters { get; }

        public IFilterBy<TElement, TParameter, TValue> SelectedFilter
        {
            get => _selectedFilter;
            set { _selectedFilter = value; OnPropertyChanged(nameof(SelectedFilter)); }
        }

        public string Criteria
        {
            get => _criteria;
            set { _criteria = value ?? string.Empty; OnPropertyChanged(nameof(Criteria)); }
        }

        public string CriteriaComparerGuid
        {
            get => _criteriaComparerGuid;
            set { _criteriaComparerGuid = value; OnPropertyChanged(nameof(CriteriaComparerGuid)); }
        }

        public FilterBooleanOperation BooleanOperation
        {
            get => _booleanOperation;
            set { _booleanOperation = value; OnPropertyChanged(nameof(BooleanOperation)); }
        }

        /// <summary>
        /// Takes the stored rule's choices; false when the rule names a filter-by that isn't
        /// available (the filter is then left on the first one, "None").
        /// </summary>
        public bool SetValuesByConfig(PersistedFilterWithBooleanOperation rule)
        {
            if (rule == null)
            {
                SelectedFilter = AvailableFilters.FirstOrDefault();
                return false;
            }
            Criteria = rule.Criteria;
            CriteriaComparerGuid = rule.FilterCriteriaGuid;
            BooleanOperation = rule.BooleanOperation;
            var found = AvailableFilters.FirstOrDefault(f => f.Guid == rule.FilterByGuid);
            SelectedFilter = found ?? AvailableFilters.FirstOrDefault();
            return found != null;
        }

        /// <summary>The stored rule of the filter's choices; with nothing chosen it names "None".</summary>
        public PersistedFilterWithBooleanOperation Convert()
        {
            return new PersistedFilterWithBooleanOperation
            {
                FilterByGuid = SelectedFilter?.Guid ?? new EmptyFilterBy<TElement, TParameter>().Guid,
                FilterCriteriaGuid = CriteriaComparerGuid,
                Criteria = Criteria,
                BooleanOperation = BooleanOperation,
            };
        }

        private void OnPropertyChanged(string name)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(name));
        }
    }
}
