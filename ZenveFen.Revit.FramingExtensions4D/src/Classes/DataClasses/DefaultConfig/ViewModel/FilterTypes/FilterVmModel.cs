/*
 * Holds one row of a types filter for binding. Each setter stores its value and raises
 * PropertyChanged with its own property name, which CallerMemberName supplies, even when the value
 * has not changed. The Available lists start empty and raise no notice when they are replaced.
 */
using System.Collections.Generic;
using System.ComponentModel;
using System.Runtime.CompilerServices;
using System.Windows;
using ZenveFen.Common.Filtering.Interfaces;
using ZenveFen.Common.Filtering.Model;

namespace ZenveFen.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.ViewModel.FilterTypes
{
    /// <summary>
    /// One row of a types filter as the settings page edits it: the filter-by chosen among those
    /// available, the comparison chosen among those offered, the search term, and how the row
    /// joins the row before it (hidden for the last row).
    /// </summary>
    public class FilterVmModel<TElement, TParameter, TValue> : INotifyPropertyChanged
    {
        private IFilterBy<TElement, TParameter, TValue> _currentFilter;
        private ICriteriaComparer<TElement, TParameter, TValue> _currentCriteria;
        private string _currentSearchTerm;
        private FilterBooleanOperation _currentBooleanOperation;
        /// <summary>
        /// Starts Visible; the row stays visible until a caller hides it.
        /// </summary>
        private Visibility _booleanOperationVisibility = Visibility.Visible;

        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// Replacing this list raises no PropertyChanged, so a binding made earlier will not see
        /// the new list.
        /// </summary>
        public List<IFilterBy<TElement, TParameter, TValue>> AvailableFilters { get; set; } = new List<IFilterBy<TElement, TParameter, TValue>>();

        public List<ICriteriaComparer<TElement, TParameter, TValue>> AvailableCriterias { get; set; } = new List<ICriteriaComparer<TElement, TParameter, TValue>>();

        public IFilterBy<TElement, TParameter, TValue> CurrentFilter
        {
            get => _currentFilter;
            // Raises the notice on every set, including a set to the same value.
            set { _currentFilter = value; OnPropertyChanged(); }
        }

        public ICriteriaComparer<TElement, TParameter, TValue> CurrentCriteria
        {
            get => _currentCriteria;
            set { _currentCriteria = value; OnPropertyChanged(); }
        }

        public string CurrentSearchTerm
        {
            get => _currentSearchTerm;
            set { _currentSearchTerm = value; OnPropertyChanged(); }
        }

        public FilterBooleanOperation CurrentBooleanOperation
        {
            get => _currentBooleanOperation;
            set { _currentBooleanOperation = value; OnPropertyChanged(); }
        }

        public Visibility BooleanOperationVisibility
        {
            get => _booleanOperationVisibility;
            set { _booleanOperationVisibility = value; OnPropertyChanged(); }
        }

        /// <summary>
        /// CallerMemberName fills in the calling setter's property name, so the setters pass no
        /// argument.
        /// </summary>
        protected void OnPropertyChanged([CallerMemberName] string propertyName = null)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }
    }
}
