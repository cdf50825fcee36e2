using Autodesk.Revit.DB;
using Autodesk.Revit.UI.Selection;
using ZenveFen.Common.Filtering.Interfaces;

namespace ZenveFen.Common.Filtering.SelectionFilters
{
    /// <summary>
    /// Lets the user pick the elements that the filter lets through; it judges elements only, so no
    /// reference (face, edge, point) is allowed.
    /// </summary>
    public class SelectionFilterWithIFilter : ISelectionFilter
    {
        private readonly IFilter<Element> _filter;

        public SelectionFilterWithIFilter(IFilter<Element> filter)
        {
            _filter = filter;
        }

        public bool AllowElement(Element elem)
        {
            return elem != null && (_filter == null || _filter.Belongs(elem));
        }

        public bool AllowReference(Reference reference, XYZ position)
        {
            return false;
        }
    }
}
