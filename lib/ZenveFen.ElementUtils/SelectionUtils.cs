using System.Collections.Generic;
using System.Linq;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;

namespace ZenveFen.ElementUtils
{
    /// <summary>
    /// What the user selected.
    /// </summary>
    public static class SelectionUtils
    {
        /// <summary>
        /// The selected elements of the document, in the order of the selection.
        /// </summary>
        public static List<Element> GetSelectionElements(this UIDocument uiDocument)
        {
            return uiDocument.Selection.GetElementIds()
                .Select(id => uiDocument.Document.GetElement(id))
                .Where(element => element != null)
                .ToList();
        }
    }
}
