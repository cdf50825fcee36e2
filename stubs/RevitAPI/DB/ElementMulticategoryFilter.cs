// Stand-in for Autodesk.Revit.DB.ElementMulticategoryFilter (Revit API): passes elements of any of the
// given categories.
using System.Collections.Generic;
using System.Linq;

namespace Autodesk.Revit.DB
{
    public class ElementMulticategoryFilter : ElementFilter
    {
        private readonly List<int> _categoryIds;

        public ElementMulticategoryFilter(ICollection<BuiltInCategory> categories) : this(categories, false) { }

        public ElementMulticategoryFilter(ICollection<BuiltInCategory> categories, bool inverted)
        {
            // Null categories throw System.ArgumentNullException from LINQ here, not Revit's
            // Autodesk.Revit.Exceptions.ArgumentNullException.
            _categoryIds = categories.Select(c => (int)c).ToList();
            Inverted = inverted;
        }

        internal override bool Passes(Element element) =>
            element.Category != null && _categoryIds.Contains(element.Category.Id.IntegerValue);
    }
}
