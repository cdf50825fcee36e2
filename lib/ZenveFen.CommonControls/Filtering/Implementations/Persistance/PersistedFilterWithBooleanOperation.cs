using ZenveFen.Common.Filtering.Model;

namespace ZenveFen.CommonControls.Filtering.Implementations.Persistance
{
    /// <summary>
    /// One stored filter rule: which value to filter by (the Guid of a filter-by), how to compare
    /// it (the Guid of a criteria comparer), the criteria text, and how the rule joins the one
    /// before it.
    /// </summary>
    public class PersistedFilterWithBooleanOperation
    {
        public string FilterByGuid { get; set; }

        public string FilterCriteriaGuid { get; set; }

        public string Criteria { get; set; }

        public FilterBooleanOperation BooleanOperation { get; set; }
    }
}
