using System.Collections.Generic;
using Autodesk.Revit.DB;

namespace ZenveFen.ElementUtils.Comparers
{
    /// <summary>
    /// Elements are equal when they have the same unique id.
    /// </summary>
    public class ElementEqualityComparerByUniqueId : IEqualityComparer<Element>
    {
        public bool Equals(Element x, Element y)
        {
            if (x == null || y == null)
                return x == y;
            return x.UniqueId == y.UniqueId;
        }

        public int GetHashCode(Element obj)
        {
            return obj?.UniqueId?.GetHashCode() ?? 0;
        }
    }
}
