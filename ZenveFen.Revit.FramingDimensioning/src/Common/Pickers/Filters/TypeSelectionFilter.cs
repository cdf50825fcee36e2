/*
 * Allows only elements that are instances of T or of a type derived from it; every reference
 * passes unchecked.
 */
using Autodesk.Revit.DB;
using Autodesk.Revit.UI.Selection;

namespace ZenveFen.Revit.FramingDimensioning.Common.Pickers.Filters
{
    public class TypeSelectionFilter<T> : ISelectionFilter
    {
        public bool AllowElement(Element elem)
        {
            return elem is T;
        }

        public bool AllowReference(Reference reference, XYZ position)
        {
            return true;
        }
    }
}
