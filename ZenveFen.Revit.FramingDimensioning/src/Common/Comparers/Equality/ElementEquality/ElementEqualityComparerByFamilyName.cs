/*
 * Compares elements by the family name of their type, cached per element id.
 */
using Autodesk.Revit.DB;


namespace ZenveFen.Revit.FramingDimensioning.Common.Comparers.Equality.ElementEquality
{
    public class ElementEqualityComparerByFamilyName : CachedByValueEqualityComparer<Element, object>
    {
        protected override object GetId(Element item)
        {
            return item.Id.IntegerValue;
        }

        protected override object GetValue(Element element)
        {
            var familySymbol = element.Document.GetElement(element.GetTypeId()) as FamilySymbol;
            if (familySymbol != null)
            {
                return familySymbol.FamilyName;
            }
            // Elements whose type is not a FamilySymbol, or that have no type, all get the empty
            // name and so compare equal to one another.
            return string.Empty;
        }
    }
}
