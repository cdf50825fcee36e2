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

        /// <summary>The criteria as the model holds the value (in its internal units), when it differs from the text.</summary>
        public string CriteriaApi { get; set; }
    }
}
