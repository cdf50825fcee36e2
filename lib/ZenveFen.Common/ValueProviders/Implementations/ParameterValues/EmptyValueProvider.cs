using ZenveFen.Common.ValueProviders.Interfaces;

namespace ZenveFen.Common.ValueProviders.Implementations.ParameterValues
{
    /// <summary>
    /// Reads no value (the default of TValue) and writes none.
    /// </summary>
    public class EmptyValueProvider<TItem, TParameter, TValue> : IValueGeterAndSetter<TItem, TParameter, TValue>
    {
        public TValue Provide(TItem item)
        {
            return default(TValue);
        }

        public bool SetValue(TItem item, TValue value)
        {
            return false;
        }
    }
}
