/*
 * Builds an ElementWithFaceMeasure by passing the helper's instance, faces provider and view X and
 * Y values straight to its constructor, with no checks and no state of its own.
 */
using ZenveFen.Revit.FramingDimensioning.BusinessLogic.Factories.Helpers;
using ZenveFen.Revit.FramingDimensioning.BusinessLogic.Model.Measure;
using ZenveFen.Revit.FramingDimensioning.Common.Factories;

namespace ZenveFen.Revit.FramingDimensioning.BusinessLogic.Factories {
    public class ElementMeasureFactory : IFactory<ElementWithFaceMeasure, ElementMeasureFactoryHelper> {
        public ElementWithFaceMeasure Create(ElementMeasureFactoryHelper helper) {
            return new ElementWithFaceMeasure(helper.Instance, helper.FacesProvider, helper.ViewX, helper.ViewY);
        }
    }
}
