// Stand-in for Autodesk.Revit.DB.LogicalOrFilter (Revit API): passes what one of its filters passes.
using System.Collections.Generic;
using System.Linq;

namespace Autodesk.Revit.DB
{
    public class LogicalOrFilter : ElementFilter
    {
        private readonly List<ElementFilter> _filters;

        public LogicalOrFilter(ElementFilter filter1, ElementFilter filter2) : this(new List<ElementFilter> { filter1, filter2 }) { }

        public LogicalOrFilter(IList<ElementFilter> filters)
        {
            _filters = filters.ToList();
        }

        internal override bool Passes(Element element) => _filters.Any(f => f.PassesFilter(element));
    }
}
