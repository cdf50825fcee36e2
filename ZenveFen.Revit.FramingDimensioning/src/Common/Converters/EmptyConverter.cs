/*
 * Identity converter: Provide returns the given item as it is.
 */
using ZenveFen.Common.ValueProviders.Interfaces;

namespace ZenveFen.Revit.FramingDimensioning.Common.Converters
{
    public class EmptyConverter<T> : IValueProvider<T, T>
    {
        public T Provide(T item)
        {
            return item;
        }
    }
}
