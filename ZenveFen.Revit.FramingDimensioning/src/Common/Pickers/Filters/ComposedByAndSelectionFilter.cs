/*
 * Combines several selection filters with a logical AND, for both elements and references.
 */
using Autodesk.Revit.DB;
using Autodesk.Revit.UI.Selection;
using System.Collections.Generic;

namespace ZenveFen.Revit.FramingDimensioning.Common.Pickers.Filters
{
    public class ComposedByAndSelectionFilter : ISelectionFilter
    {
        private IEnumerable<ISelectionFilter> _selectionFilters;

        public ComposedByAndSelectionFilter(IEnumerable<ISelectionFilter> selectionFilters)
        {
            _selectionFilters = selectionFilters;
        }

        /// <summary>
        /// Filters run in order, and once one rejects, the rest are skipped. For [A true, B false,
        /// C], C is never asked and the result is false. With no filters the result is true.
        /// </summary>
        public bool AllowElement(Element elem)
        {
            var result = true;
            foreach (var filter in _selectionFilters)
            {
                if (!result)
                {
                    return result;
                }
                result &= filter.AllowElement(elem);
            }
            return result;
        }

        /// <summary>
        /// Applies the same short-circuiting AND to a picked reference and its position.
        /// </summary>
        public bool AllowReference(Reference reference, XYZ position)
        {
            var result = true;
            foreach (var filter in _selectionFilters)
            {
                if (!result)
                {
                    return result;
                }
                result &= filter.AllowReference(reference, position);
            }
            return result;
        }
    }
}
