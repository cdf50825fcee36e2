/*
 * Selection filter that lets every element and every reference through, for picks that need no
 * restriction.
 */
using Autodesk.Revit.DB;
using Autodesk.Revit.UI.Selection;

namespace ZenveFen.Revit.FramingDimensioning.Common.Pickers.Filters
{
    public class DefaultSelectionFilter : ISelectionFilter
    {
        public bool AllowElement(Element elem)
        {
            return true;
        }

        public bool AllowReference(Reference reference, XYZ position)
        {
            return true;
        }
    }
}
