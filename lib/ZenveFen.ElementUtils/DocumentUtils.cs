using Autodesk.Revit.DB;
using Autodesk.Revit.UI;

namespace ZenveFen.ElementUtils
{
    /// <summary>
    /// Document checks and deletions.
    /// </summary>
    public static class DocumentUtils
    {
        /// <summary>
        /// True when the document is the one open in the active view of the application.
        /// </summary>
        public static bool IsActiveUIDocument(UIApplication uiApp, Document document)
        {
            return document != null && uiApp?.ActiveUIDocument?.Document == document;
        }

        /// <summary>
        /// The unit system (metric or imperial) that the document shows its values in.
        /// </summary>
        public static DisplayUnit GetDocumentDisplayUnits(this Document document)
        {
            return document.DisplayUnitSystem;
        }

        public static void DeleteElement(Document document, Element element)
        {
            document.Delete(element.Id);
        }

        /// <summary>
        /// Deletes the element of that unique id; an id that the document no longer holds is left.
        /// </summary>
        public static void DeleteElement(Document document, string uniqueId)
        {
            var element = document.GetElement(uniqueId);
            if (element != null)
                document.Delete(element.Id);
        }
    }
}
