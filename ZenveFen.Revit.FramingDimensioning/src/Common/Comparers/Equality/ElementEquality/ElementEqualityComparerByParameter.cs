/*
 * Compares elements by the value of the parameter named at construction, read from the element
 * itself rather than its type, and cached per element id by the base class.
 */
using Autodesk.Revit.DB;

using ZenveFen.ElementUtils;


namespace ZenveFen.Revit.FramingDimensioning.Common.Comparers.Equality.ElementEquality
{
    public class ElementEqualityComparerByParameter : CachedByValueEqualityComparer<Element, object>
    {
        public string _parameterName;

        public ElementEqualityComparerByParameter(string parameterName)
        {
            _parameterName = parameterName;
        }

        protected override object GetId(Element item)
        {
            return item.Id.IntegerValue;
        }

        protected override object GetValue(Element element)
        {
            return element.GetParameterValue(_parameterName);
        }
    }
}
