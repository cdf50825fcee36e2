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

        /// <summary>
        /// The position of the document's project base point.
        /// </summary>
        public static XYZ GetProjectBaseCoordinate(this Document document)
        {
            return BasePoint.GetProjectBasePoint(document).Position;
        }

        public static void DeleteElement(this Document document, Element element)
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
        /// Deletes the element of that unique id; an id that the document no longer holds is left.
        /// </summary>
        public static void DeleteElement(this Document document, string uniqueId)
        {
            var element = document.GetElement(uniqueId);
            if (element != null)
                document.Delete(element.Id);
        }

        /// <summary>True when both are the same open document.</summary>
        /// <summary>The document of the file, opened (the one the application has open already, when it has).</summary>
        public static Document OpenDocument(Autodesk.Revit.ApplicationServices.Application application, string filePath)
        {
            return application.OpenDocumentFile(filePath);
        }

        public static bool IsDocumentsEqual(Document document1, Document document2)
        {
            return document1 != null && document2 != null && ReferenceEquals(document1, document2);
        }

        /// <summary>Deletes the elements that are still in the document.</summary>
        public static void DeleteElements<T>(this IEnumerable<T> elements, Document document) where T : Element
        {
            Delete(elements, document);
        }

        /// <summary>Deletes the elements of these ids that are still in the document.</summary>
        public static void DeleteElements(this IEnumerable<ElementId> elementIds, Document document)
        {
            var ids = (elementIds ?? Enumerable.Empty<ElementId>()).Where(id => id != null && document.GetElement(id) != null).Distinct().ToList();
            if (ids.Count > 0)
            {
                document.Delete(ids);
            }
        }

        /// <summary>Deletes the elements that are still in the document.</summary>
        public static void Delete<T>(IEnumerable<T> elements, Document document) where T : Element
        {
            var ids = (elements ?? Enumerable.Empty<T>())
                .Where(e => e != null && e.IsValidObject && document.GetElement(e.Id) != null)
                .Select(e => e.Id)
                .Distinct()
                .ToList();
            if (ids.Count > 0)
            {
                document.Delete(ids);
            }
        }

        /// <summary>Deletes the element from its document.</summary>
        public static void DeleteElement(this Element element)
        {
            element?.Document.Delete(element.Id);
        }

        /// <summary>
        /// The instances of linked models placed in the document.
        /// </summary>
        public static IEnumerable<Element> GetLinkedDocumentsInstances(this Document document)
        {
            return new FilteredElementCollector(document).OfClass(typeof(RevitLinkInstance)).ToList();
        }


        public static Element GetElement(this Document document, int id)
        {
            return document.GetElement(new ElementId(id));
        }
    }
}
