namespace ZenveFen.Common.Filtering.Model
{
    /// <summary>
    /// Filters elements by up to three rules, as a filtering window shows them.
    /// </summary>
    public class FilteringBy3ViewModel<TElement, TParameter, TValue>
    {
    }
}
