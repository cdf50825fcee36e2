using Autodesk.Revit.DB;
using Autodesk.Revit.UI;

namespace ZenveFen.ElementUtils
{
    /// <summary>
    /// Regenerates documents so that the elements read back what was changed.
    /// </summary>
    public static class DocumentRefreshUtils
    {
        public static void RegenerateDocument(this Document doc)
        {
            doc.Regenerate();
        }

        /// <summary>
        /// Regenerates the active document of the application.
        /// </summary>
        public static void RegenerateDocument(UIApplication uiApp)
        {
            uiApp.ActiveUIDocument.Document.Regenerate();
        }
    }
}
