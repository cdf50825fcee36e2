using ZenveFen.Common.Filtering.Interfaces;

namespace ZenveFen.Common.Filtering.Implementations.CriteriaComparers.StringComparers
{
    /// <summary>
    /// Met when the value, as text, is exactly the criteria text; a missing value counts as empty
    /// text.
    /// </summary>
    public class IsStringEqual<TItem, TParameter> : ICriteriaComparer<TItem, TParameter, object>
    {
        public string Guid => "3f0c6a52-8e1d-4b7a-9c61-2d5e8f4a7b10";

        public bool Compare(object value, object criteria)
        {
            return string.Equals(value?.ToString() ?? string.Empty, criteria?.ToString() ?? string.Empty, System.StringComparison.Ordinal);
        }
    }
}
