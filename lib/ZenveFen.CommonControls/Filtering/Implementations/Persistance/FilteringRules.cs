using System.Collections.Generic;
using Autodesk.Revit.DB;
using ZenveFen.Common.Filtering.Implementations.FiltersBy;

namespace ZenveFen.CommonControls.Filtering.Implementations.Persistance
{
    /// <summary>
    /// The filters that elements pass or fail, stored with a configuration: three rules, one per
    /// filter of the filtering window, none set at first.
    /// </summary>
    public class FilteringRules : IFilters
    {
        public List<PersistedFilterWithBooleanOperation> Filters { get; set; } = new List<PersistedFilterWithBooleanOperation>
        {
            None(), None(), None(),
        };

        private static PersistedFilterWithBooleanOperation None()
        {
            return new PersistedFilterWithBooleanOperation { FilterByGuid = new EmptyFilterBy<Element, Parameter>().Guid };
        }
    }
}
