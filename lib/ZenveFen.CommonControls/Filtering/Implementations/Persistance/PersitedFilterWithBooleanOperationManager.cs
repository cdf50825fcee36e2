using ZenveFen.Common.Filtering.Implementations.FiltersBy;
using ZenveFen.Common.Filtering.Model;

namespace ZenveFen.CommonControls.Filtering.Implementations.Persistance
{
    /// <summary>
    /// Moves a filter of a filtering window to and from its stored rule.
    /// </summary>
    public static class PersitedFilterWithBooleanOperationManager<TElement, TParameter>
    {
        /// <summary>
        /// The filter takes the stored rule's choices; false when the rule names a filter-by that
        /// the filter doesn't offer.
        /// </summary>
        public static bool SetValuesByConfig(FilterWithBooleanOperationViewModel<TElement, TParameter, object> filter, PersistedFilterWithBooleanOperation rule)
        {
            return filter.SetValuesByConfig(rule);
        }

        /// <summary>The stored rule of the filter's choices.</summary>
        public static PersistedFilterWithBooleanOperation Convert(FilterWithBooleanOperationViewModel<TElement, TParameter, object> filter)
        {
            return filter.Convert();
        }

        /// <summary>A stored rule that filters nothing out ("None").</summary>
        public static PersistedFilterWithBooleanOperation GetNone()
        {
            return new PersistedFilterWithBooleanOperation { FilterByGuid = new EmptyFilterBy<TElement, TParameter>().Guid };
        }
    }
}
