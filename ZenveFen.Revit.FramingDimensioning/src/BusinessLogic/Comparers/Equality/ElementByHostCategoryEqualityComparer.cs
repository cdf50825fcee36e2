/*
 * Treats elements as equal when their hosts share a category: a FamilyInstance's Host supplies the
 * category id, and any element that is not a hosted FamilyInstance maps to -1.
 */
using System.Collections.Generic;
using Autodesk.Revit.DB;

namespace ZenveFen.Revit.FramingDimensioning.BusinessLogic.Comparers.Equality
{
    public class ElementByHostCategoryEqualityComparer : IEqualityComparer<Element>
    {
        public bool Equals(Element x, Element y)
        {
            return GetCategory(x) == GetCategory(y);
        }

        public int GetHashCode(Element obj)
        {
            return GetCategory(obj);
        }

        private int GetCategory(Element element)
        {
            Element host = GetHost(element);

            // Unhosted instances and non-instances all share -1, so they fall into one group.
            if(host == null) return -1;

            return host.Category.Id.IntegerValue;
        }

        private Element GetHost(Element element)
        {
            if(!(element is FamilyInstance)) return null;

            return (element as FamilyInstance).Host;
        }
    }
}
