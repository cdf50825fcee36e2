/*
 * Gives CachedByValueEqualityComparer each element's integer id as its key and its type id, read
 * from SYMBOL_ID_PARAM, as the value to compare.
 */
using Autodesk.Revit.DB;

using ZenveFen.Revit.FramingDimensioning.Common.Comparers.Equality;

namespace ZenveFen.Revit.FramingDimensioning.BusinessLogic.Comparers.Equality
{
    public class ElementBySymbolEqualityComparer : CachedByValueEqualityComparer<Element, int>
    {
        protected override object GetId(Element item)
        {
            return item.Id.IntegerValue;
        }

        protected override int GetValue(Element item)
        {
            return GetSymbolId(item);
        }

        public int GetSymbolId(Element element)
        {
            Parameter parameter = element.get_Parameter(BuiltInParameter.SYMBOL_ID_PARAM);

            if(null != parameter) return parameter.AsElementId().IntegerValue;

            // Elements that lack the parameter all get -1 and so share one value.
            return -1;
        }
    }
}
