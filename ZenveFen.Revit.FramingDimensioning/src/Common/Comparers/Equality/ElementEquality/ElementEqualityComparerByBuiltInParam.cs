/*
 * Compares elements by the value of a built-in parameter, cached per element id through the base
 * class.
 */
using Autodesk.Revit.DB;

using ZenveFen.ElementUtils;

namespace ZenveFen.Revit.FramingDimensioning.Common.Comparers.Equality.ElementEquality
{
    public class ElementEqualityComparerByBuiltInParam : CachedByValueEqualityComparer<Element, object>
    {
        private readonly BuiltInParameter _parameter;
        
        public ElementEqualityComparerByBuiltInParam(BuiltInParameter parameter)
        {
            _parameter = parameter;
        }

        protected override object GetId(Element item)
        {
            return item.Id.IntegerValue;
        }

        protected override object GetValue(Element item)
        {
            var paramValue = item.GetParameterValue(_parameter);
            // When the instance yields no value, the element's type is read instead, so a
            // parameter defined on the type still takes part in the comparison.
            return paramValue == null ? item.GetObjectTypeAsElement().GetParameterValue(_parameter) : paramValue;
        }
    }
}
