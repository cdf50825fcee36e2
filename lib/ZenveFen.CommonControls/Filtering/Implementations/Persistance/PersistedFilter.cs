namespace ZenveFen.CommonControls.Filtering.Implementations.Persistance
{
    /// <summary>
    /// One stored filter rule: which value to filter by (the Guid of a filter-by), how to compare
    /// it (the Guid of a criteria comparer) and the criteria text.
    /// </summary>
    public class PersistedFilter
    {
        public string FilterByGuid { get; set; }

        public string FilterCriteriaGuid { get; set; }

        public string Criteria { get; set; }
    }
}
