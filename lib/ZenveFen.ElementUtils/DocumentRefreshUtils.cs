using Autodesk.Revit.DB;
using Autodesk.Revit.UI;

namespace ZenveFen.ElementUtils
{
    /// <summary>
    /// Regenerates documents so that the elements read back what was changed.
    /// </summary>
    public static class DocumentRefreshUtils
    {
        /// <summary>Regenerates the document; true once it is regenerated.</summary>
        public static bool RegenerateDocument(this Document doc)
        {
            doc.Regenerate();
            return true;
        }

        /// <summary>
        /// Regenerates the active document of the application.
        /// </summary>
        public static void RegenerateDocument(UIApplication uiApp)
        {
            uiApp.ActiveUIDocument.Document.Regenerate();
        }

        /// <summary>Redraws the view the user works in.</summary>
        public static void RefreshActiveView(this UIDocument uiDocument)
        {
            uiDocument?.RefreshActiveView();
        }

        /// <summary>Redraws the view of the document that the user works in.</summary>
        public static void RefreshActiveView(Document doc)
        {
            new UIDocument(doc).RefreshActiveView();
        }

        /// <summary>Regenerates the document of the view the user works in, then redraws the view.</summary>
        public static void RegenerateWithRefreshActiveView(this UIDocument uiDocument)
        {
            uiDocument.Document.RegenerateDocument();
            uiDocument.RefreshActiveView();
        }

        /// <summary>Regenerates the document, then redraws its view.</summary>
        public static void RegenerateWithRefreshActiveView(this Document doc)
        {
            doc.RegenerateDocument();
            new UIDocument(doc).RefreshActiveView();
        }
    }
}
