namespace ZenveFen.Common.Filtering.Interfaces
{
    /// <summary>
    /// Compares the value of an item (read through a parameter of type TParameter) with a criteria
    /// value.
    /// </summary>
    public interface ICriteriaComparer<TItem, TParameter, TValue>
    {
    }
}
