namespace ZenveFen.Common.ValueProviders.Interfaces
{
    /// <summary>
    /// Gives a value of any type for an item.
    /// </summary>
    public interface IValueAsObjectProvider<in T> : IValueProvider<T, object>
    {
    }
}
