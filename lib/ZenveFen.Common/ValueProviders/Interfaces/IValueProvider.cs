namespace ZenveFen.Common.ValueProviders.Interfaces
{
    /// <summary>
    /// Gives a value for an item.
    /// </summary>
    public interface IValueProvider<TItem, TValue>
    {
        TValue Provide(TItem item);
    }
}
