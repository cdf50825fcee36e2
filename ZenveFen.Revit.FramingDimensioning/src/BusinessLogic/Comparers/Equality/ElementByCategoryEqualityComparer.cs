/*
 * Treats elements as equal when their category ids match and uses that integer id as the hash, so
 * grouping with it gives one group per category.
 */
using System.Collections.Generic;
using Autodesk.Revit.DB;

namespace ZenveFen.Revit.FramingDimensioning.BusinessLogic.Comparers.Equality
{
    public class ElementByCategoryEqualityComparer : IEqualityComparer<Element>
    {
        public bool Equals(Element x, Element y)
        {
            return x.Category.Id.IntegerValue == y.Category.Id.IntegerValue;
        }

        public int GetHashCode(Element obj)
        {
            return obj.Category.Id.IntegerValue;
        }
    }
}
