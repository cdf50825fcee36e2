namespace ZenveFen.Common.ValueProviders.Interfaces
{
    /// <summary>
    /// Reads and writes a value of an item through the parameter that ParameterProvider finds on it.
    /// </summary>
    public interface IValueGeterAndSetter<T, TParameter, TValue> : IValueProvider<T, TValue>, IValueSetter<T, TValue>
    {
        IValueProvider<T, TParameter> ParameterProvider { get; set; }
    }
}
