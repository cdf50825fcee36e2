namespace ZenveFen.Revit.FramingDimensioning.Common.Providers.FilterProviders
{
    /// <summary>
    /// Maps criteria to a filter; empty text gives a filter that accepts everything.
    /// </summary>
    class TextEqualFilterProvider : IFilterProvider
    {
        /// <summary>
        /// Criteria should be string. Other types aren't supported. To convert data to string use class ToTextFilter 
        /// </summary>
        /// <param name="criteria"> Should be string.  </param>
        /// <returns></returns>
        public Searching.Filters.IFilter Provide(object criteria)
        {
            // A null criteria throws here, before the empty check.
            var textCriteria = criteria.ToString();
            if (string.IsNullOrEmpty(textCriteria))
            {
                return new Searching.Filters.EmptyFilter();
            }
            return new Searching.Filters.TextEqualFilter(textCriteria);
        }
    }
}
