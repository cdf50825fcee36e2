using System.Collections.Generic;
using System.Linq;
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
        /// The document first, then the loaded documents that it links, each once.
        /// </summary>
        public static List<Document> GetAllDocuments(this Document document)
        {
            var result = new List<Document> { document };
            result.AddRange(new FilteredElementCollector(document).OfClass(typeof(RevitLinkInstance)).Cast<RevitLinkInstance>()
                .Select(link => link.GetLinkDocument()).Where(linked => linked != null && !result.Contains(linked)).Distinct());
            return result;
        }

        /// <summary>
        /// True when both are the same document; false when either is missing.
        /// </summary>
        public static bool IsDocumentsEqual(Document document1, Document document2)
        {
            return document1 != null && document2 != null && document1.Equals(document2);
        }
    }
}
