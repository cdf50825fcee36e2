/*
 * Returns an element's category as its integer id, the same form as the rule category values
 * compared against BuiltInCategory.
 */
using Autodesk.Revit.DB;
using ZenveFen.Common.ValueProviders.Interfaces;

namespace ZenveFen.Revit.FramingDimensioning.BusinessLogic.Providers.ElementValueProviders
{
    public class ElementCategoryProvider : IValueProvider<Element, int>
    {
        public int Provide(Element item)
        {
            return item.Category.Id.IntegerValue;
        }
    }
}
