/*
 * Joins selection filters by disjunction. The filters are asked in the order given, and asking
 * stops at the first one that allows, so later filters are not called after it.
 */
using System.Collections.Generic;
using System.Linq;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI.Selection;

namespace ZenveFen.ElementUtils.SelectionFilter
{
    /// <summary>Allows what any of its filters allows.</summary>
    public class LogicalOrSelectionFilter : ISelectionFilter
    {
        private readonly List<ISelectionFilter> _filters;

        public LogicalOrSelectionFilter(params ISelectionFilter[] filters) : this((IEnumerable<ISelectionFilter>)filters)
        {
        }

        public LogicalOrSelectionFilter(IEnumerable<ISelectionFilter> filters)
        {
            // A null list and null entries are dropped; with no filters left, Any is false, so
            // everything is refused.
            _filters = (filters ?? Enumerable.Empty<ISelectionFilter>()).Where(f => f != null).ToList();
        }

        public bool AllowElement(Element elem)
        {
            return _filters.Any(f => f.AllowElement(elem));
        }

        public bool AllowReference(Reference reference, XYZ position)
        {
            return _filters.Any(f => f.AllowReference(reference, position));
        }
    }
}
