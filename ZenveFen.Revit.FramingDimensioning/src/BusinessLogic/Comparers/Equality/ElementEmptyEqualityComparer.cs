/*
 * Treats any two elements as equal with hash -1, so Distinct keeps only the first element and
 * grouping makes one group.
 */
using System.Collections.Generic;
using Autodesk.Revit.DB;

namespace ZenveFen.Revit.FramingDimensioning.BusinessLogic.Comparers.Equality
{
    public class ElementEmptyEqualityComparer : IEqualityComparer<Element>
    {
        public bool Equals(Element x, Element y)
        {
            return true;
        }

        public int GetHashCode(Element obj)
        {
            return -1;
        }
    }
}
