/*
 * Adapts an element value provider to measured elements by passing on each item's Element, so
 * element-based providers can serve searches over ElementWithFaceMeasure items.
 */
using ZenveFen.Common.ValueProviders.Interfaces;
using ZenveFen.Revit.FramingDimensioning.BusinessLogic.Model.Measure;
using Autodesk.Revit.DB;

namespace ZenveFen.Revit.FramingDimensioning.Common.Searching
{
    public class ValueProviderConverterToElement : IValueProvider<ElementWithFaceMeasure, object>
    {
        private IValueProvider<Element, object> _baseProvider;

        public ValueProviderConverterToElement(IValueProvider<Element, object> baseProvider)
        {
            _baseProvider = baseProvider;
        }

        public object Provide(ElementWithFaceMeasure item)
        {
            return _baseProvider.Provide(item.Element);
        }
    }
}
