// Stand-in for Autodesk.Revit.UI.Selection.ISelectionFilter (Revit API): what a pick may select.
using Autodesk.Revit.DB;

namespace Autodesk.Revit.UI.Selection
{
    public interface ISelectionFilter
    {
        bool AllowElement(Element elem);

        bool AllowReference(Reference reference, XYZ position);
    }
}
