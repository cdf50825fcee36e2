/*
 * Compares elements by a built-in parameter read only from their type element, never the instance,
 * with values cached per element id. Elements of the same type therefore always compare equal.
 */
using Autodesk.Revit.DB;

using ZenveFen.ElementUtils;

namespace ZenveFen.Revit.FramingDimensioning.Common.Comparers.Equality.ElementEquality
{
    public class ElementTypeEqualityComparerByBuiltInParam : CachedByValueEqualityComparer<Element, object>
    {
        private readonly BuiltInParameter _parameter;

        public ElementTypeEqualityComparerByBuiltInParam(BuiltInParameter parameter)
        {
            _parameter = parameter;
        }

        protected override object GetId(Element item)
        {
            return item.Id.IntegerValue;
        }

        protected override object GetValue(Element item)
        {
            return item.GetObjectTypeAsElement().GetParameterValue(_parameter);
        }
    }
}
