using ZenveFen.Common.Filtering.Interfaces;

namespace ZenveFen.Common.Filtering.Implementations.CriteriaComparers
{
    /// <summary>
    /// A criteria comparer that compares nothing: every value meets it.
    /// </summary>
    public class EmptyCriteriaComparer<TItem, TParameter> : ICriteriaComparer<TItem, TParameter, object>
    {
        public string Guid => string.Empty;

        public bool Compare(object value, object criteria)
        {
            return true;
        }
    }
}
