/*
 * Pairs a set of integer category ids with the comparer used to test elements for equality; both
 * properties are fixed after construction, but the set itself stays mutable.
 */
using Autodesk.Revit.DB;
using System.Collections.Generic;

namespace ZenveFen.Revit.FramingDimensioning.Common.Model.DTOs
{
    public class ElementComparerModel 
    {
        public ElementComparerModel(HashSet<int> categories, IEqualityComparer<Element> elementComparer)
        {
            Categories = categories;
            ElementComparer = elementComparer;
        }

        public HashSet<int> Categories { get; private set; }

        public IEqualityComparer<Element> ElementComparer { get; private set; }

    }
}
