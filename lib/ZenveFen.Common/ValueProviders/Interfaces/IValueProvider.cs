namespace ZenveFen.Common.ValueProviders.Interfaces
{
    /// <summary>
    /// Gives a value for an item.
    /// </summary>
    public interface IValueProvider<in T, out TValue>
    {
        TValue Provide(T item);
    }
}
