/*
 * Compares elements by the name of their type element, cached per element id. Elements whose type
 * cannot be resolved all get the empty string and so compare equal to one another.
 */
using Autodesk.Revit.DB;


namespace ZenveFen.Revit.FramingDimensioning.Common.Comparers.Equality.ElementEquality
{
    /// <summary>
    /// Element equality comparer by type name.
    /// </summary>
    class ElementEqualityComparerByTypeName : CachedByValueEqualityComparer<Element, object>
    {
        protected override object GetId(Element item)
        {
            return item.Id.IntegerValue;
        }

        protected override object GetValue(Element item)
        {
            var type = item.Document.GetElement(item.GetTypeId());
            if (type != null)
            {
                return type.Name;
            }
            return string.Empty;
        }
    }
}
