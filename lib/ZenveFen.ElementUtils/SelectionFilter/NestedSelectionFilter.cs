using Autodesk.Revit.DB;
using Autodesk.Revit.UI.Selection;

namespace ZenveFen.ElementUtils.SelectionFilter
{
    /// <summary>
    /// A selection filter that lets through what the filter it holds lets through; a filter
    /// deriving from it sets that filter. With none set, nothing is allowed.
    /// </summary>
    public class NestedSelectionFilter : ISelectionFilter
    {
        public ISelectionFilter Filter { get; set; }

        public virtual bool AllowElement(Element elem)
        {
            return Filter != null && Filter.AllowElement(elem);
        }

        public virtual bool AllowReference(Reference reference, XYZ position)
        {
            return Filter != null && Filter.AllowReference(reference, position);
        }
    }
}
