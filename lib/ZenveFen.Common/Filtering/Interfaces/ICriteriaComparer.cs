namespace ZenveFen.Common.Filtering.Interfaces
{
    /// <summary>
    /// Compares the value of an item (read through a parameter of type TParameter) with a criteria
    /// value. The Guid names the comparison where filters are stored.
    /// </summary>
    public interface ICriteriaComparer<TItem, TParameter, TValue>
    {
        string Guid { get; }

        bool Compare(TValue value, TValue criteria);
    }
}
