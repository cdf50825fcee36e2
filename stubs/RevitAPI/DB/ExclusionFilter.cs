// Stand-in for Autodesk.Revit.DB.ExclusionFilter (Revit API): passes every element but the given ones.
using System.Collections.Generic;

namespace Autodesk.Revit.DB
{
    public class ExclusionFilter : ElementFilter
    {
        private readonly HashSet<ElementId> _excluded;

        public ExclusionFilter(ICollection<ElementId> idsToExclude)
        {
            _excluded = new HashSet<ElementId>(idsToExclude);
        }

        internal override bool Passes(Element element) => !_excluded.Contains(element.Id);
    }
}
