/*
 * Gives the base comparer two things per element: its integer id as the key and the value read
 * through the supplied getter as the thing compared.
 */
using Autodesk.Revit.DB;

using ZenveFen.Common.ValueProviders.Interfaces;

namespace ZenveFen.Revit.FramingDimensioning.Common.Comparers.Equality.ElementEquality
{
    /// <summary>
    /// Compares elements by a value read through the supplied getter, cached per element id.
    /// </summary>
    public class ElementEqualityComparerParameterValueProvider : CachedByValueEqualityComparer<Element, object>
    {
        private readonly IValueGeterAndSetter<Element, Parameter, object> _valueProvider;

        public ElementEqualityComparerParameterValueProvider(IValueGeterAndSetter<Element, Parameter, object> valueProvider)
        {
            _valueProvider = valueProvider;
        }

        /// <summary>
        /// The integer id is returned boxed as an object.
        /// </summary>
        protected override object GetId(Element item)
        {
            return item.Id.IntegerValue;
        }

        protected override object GetValue(Element element)
        {
            // With no getter supplied, every element yields null instead of throwing.
            return _valueProvider?.Provide(element);
        }
    }
}
