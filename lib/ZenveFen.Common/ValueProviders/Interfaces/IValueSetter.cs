namespace ZenveFen.Common.ValueProviders.Interfaces
{
    /// <summary>
    /// Writes a value to an item; false when it was not written.
    /// </summary>
    public interface IValueSetter<in T, in TValue>
    {
        bool SetValue(T item, TValue value);
    }
}
