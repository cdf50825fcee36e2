/*
 * Treats elements as equal when their ids hold the same integer value, and hashes by that integer,
 * so two objects for one element compare equal.
 */
using Autodesk.Revit.DB;
using System.Collections.Generic;

namespace ZenveFen.Revit.FramingDimensioning.Common.Comparers.Equality.ElementEquality
{
    public class ElementEqualityComparer : IEqualityComparer<Element>
    {
        public bool Equals(Element x, Element y)
        {
            return x.Id.IntegerValue == y.Id.IntegerValue;
        }

        public int GetHashCode(Element obj)
        {
            return obj.Id.IntegerValue.GetHashCode();
        }
    }
}
