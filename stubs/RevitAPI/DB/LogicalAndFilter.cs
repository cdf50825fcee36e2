// Stand-in for Autodesk.Revit.DB.LogicalAndFilter (Revit API): passes what all of its filters pass.
using System.Collections.Generic;
using System.Linq;

namespace Autodesk.Revit.DB
{
    /// <summary>
    /// Passes an element only when each held filter passes it.
    /// </summary>
    public class LogicalAndFilter : ElementFilter
    {
        private readonly List<ElementFilter> _filters;

        public LogicalAndFilter(ElementFilter filter1, ElementFilter filter2) : this(new List<ElementFilter> { filter1, filter2 }) { }

        public LogicalAndFilter(IList<ElementFilter> filters)
        {
            _filters = filters.ToList();
        }

        internal override bool Passes(Element element) => _filters.All(f => f.PassesFilter(element));
    }
}
