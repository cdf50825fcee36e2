/*
 * Value provider that returns null for any item and ignores its input.
 */
using ZenveFen.Common.ValueProviders.Interfaces;

namespace ZenveFen.Revit.FramingDimensioning.Common.Providers.ValueProviders
{
    public class EmptyValueProvider<T> : IValueAsObjectProvider<T>
    {
        public object Provide(T item)
        {
            return null;
        }
    }
}
