using System.Collections.Generic;
using System.Linq;
using ZenveFen.Common.Filtering.Implementations.FiltersBy;
using ZenveFen.Common.Filtering.Interfaces;

namespace ZenveFen.Common.Filtering.Model
{
    /// <summary>
    /// The three filters of a filtering window, each choosing among the same filters-by.
    /// </summary>
    public class FilteringBy3ViewModel<TElement, TParameter, TValue>
    {
        public FilterWithBooleanOperationViewModel<TElement, TParameter, TValue> Filter1 { get; set; }

        public FilterWithBooleanOperationViewModel<TElement, TParameter, TValue> Filter2 { get; set; }

        public FilterWithBooleanOperationViewModel<TElement, TParameter, TValue> Filter3 { get; set; }

        /// <summary>
        /// The window's model over the filters-by available; a "None" filter-by heads the list
        /// when it holds none, and each filter starts on it.
        /// </summary>
        public static FilteringBy3ViewModel<TElement, TParameter, TValue> ConstructFilteringViewModel(List<IFilterBy<TElement, TParameter, TValue>> availableFilters)
        {
            var filters = (availableFilters ?? new List<IFilterBy<TElement, TParameter, TValue>>()).Where(f => f != null).ToList();
            var none = new EmptyFilterBy<TElement, TParameter>();
            if (none is IFilterBy<TElement, TParameter, TValue> noneFilter && filters.All(f => f.Guid != none.Guid))
            {
                filters.Insert(0, noneFilter);
            }
            return new FilteringBy3ViewModel<TElement, TParameter, TValue>
            {
                Filter1 = new FilterWithBooleanOperationViewModel<TElement, TParameter, TValue>(filters),
                Filter2 = new FilterWithBooleanOperationViewModel<TElement, TParameter, TValue>(filters),
                Filter3 = new FilterWithBooleanOperationViewModel<TElement, TParameter, TValue>(filters),
            };
        }
    }
}
