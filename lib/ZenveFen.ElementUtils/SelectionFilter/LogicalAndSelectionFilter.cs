/*
 * Joins selection filters by conjunction. The filters are asked in the order given, and asking
 * stops at the first refusal, so later filters are not called after one.
 */
using System.Collections.Generic;
using System.Linq;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI.Selection;

namespace ZenveFen.ElementUtils.SelectionFilter
{
    /// <summary>Allows what every one of its filters allows; with no filters, nothing.</summary>
    public class LogicalAndSelectionFilter : ISelectionFilter
    {
        private readonly List<ISelectionFilter> _filters;

        public LogicalAndSelectionFilter(params ISelectionFilter[] filters) : this((IEnumerable<ISelectionFilter>)filters)
        {
        }

        public LogicalAndSelectionFilter(IEnumerable<ISelectionFilter> filters)
        {
            // A null list and null entries are dropped here, so a filter built only from nulls has
            // no filters left and refuses everything.
            _filters = (filters ?? Enumerable.Empty<ISelectionFilter>()).Where(f => f != null).ToList();
        }

        public bool AllowElement(Element elem)
        {
            // The count check is needed because All is true on an empty list; without it, an empty
            // filter would allow every element.
            return _filters.Count > 0 && _filters.All(f => f.AllowElement(elem));
        }

        public bool AllowReference(Reference reference, XYZ position)
        {
            return _filters.Count > 0 && _filters.All(f => f.AllowReference(reference, position));
        }
    }
}
