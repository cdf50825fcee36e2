namespace ZenveFen.Common.Ordering.Interfaces
{
    /// <summary>
    /// One way of ordering items, chosen in the settings by its Guid and shown by its Name.
    /// </summary>
    public interface IOrderBy<T>
    {
        string Guid { get; }

        string Name { get; }

        T Order(T items);
    }
}
