namespace ZenveFen.Common.ValueProviders.Interfaces
{
    /// <summary>
    /// Reads a value of an item (through a parameter of type TParameter) and writes it back;
    /// SetValue tells whether the value was written.
    /// </summary>
    public interface IValueGeterAndSetter<TItem, TParameter, TValue> : IValueProvider<TItem, TValue>
    {
        bool SetValue(TItem item, TValue value);
    }
}
