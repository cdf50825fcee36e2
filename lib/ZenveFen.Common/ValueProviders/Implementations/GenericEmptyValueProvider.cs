using ZenveFen.Common.ValueProviders.Interfaces;

namespace ZenveFen.Common.ValueProviders.Implementations
{
    /// <summary>
    /// Gives the item back unchanged, for places that take a provider but need no change.
    /// </summary>
    public class GenericEmptyValueProvider<T> : IValueProvider<T, T>
    {
        public T Provide(T item)
        {
            return item;
        }
    }
}
