using ZenveFen.Common.Filtering.Interfaces;

namespace ZenveFen.Common.Filtering.Implementations.CriteriaComparers
{
    /// <summary>
    /// A criteria comparer that compares nothing.
    /// </summary>
    public class EmptyCriteriaComparer<TItem, TParameter> : ICriteriaComparer<TItem, TParameter, object>
    {
    }
}
