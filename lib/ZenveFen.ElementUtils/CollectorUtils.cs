using System;
using System.Collections.Generic;
using System.Linq;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;

namespace ZenveFen.ElementUtils
{
    /// <summary>
    /// Collects elements of a document.
    /// </summary>
    public static class CollectorUtils
    {
        /// <summary>
        /// The element of the document that the UI document shows; null when the document holds
        /// no element with that id.
        /// </summary>
        public static Element GetElement(UIDocument uiDocument, ElementId id)
        {
            return uiDocument.Document.GetElement(id);
        }

        /// <summary>
        /// The element of the document with that id; null when the document holds none.
        /// </summary>
        public static Element GetElement(Document document, ElementId id)
        {
            return document.GetElement(id);
        }

        /// <summary>
        /// The elements of the class and category.
        /// </summary>
        public static List<Element> GetElementsByTypeAndCategory(Document document, Type type, BuiltInCategory category)
        {
            return new FilteredElementCollector(document).OfClass(type).OfCategory(category).ToElements().ToList();
        }

        /// <summary>
        /// The elements that the view shows; for a schedule, the elements it lists.
        /// </summary>
        public static List<Element> GetElementsOfView(View view)
        {
            return new FilteredElementCollector(view.Document, view.Id).WhereElementIsNotElementType().ToElements().ToList();
        }

        /// <summary>
        /// The element types, not the instances, of the category.
        /// </summary>
        public static List<Element> GetElementTypesOfCategory(this Document document, BuiltInCategory category)
        {
            return new FilteredElementCollector(document).OfCategory(category).WhereElementIsElementType().ToElements().ToList();
        }

        /// <summary>
        /// Every element of the document that is of the given class or a class derived from it.
        /// </summary>
        public static List<Element> GetElementsOfCategoryClass(Document doc, Type type)
        {
            return new FilteredElementCollector(doc).OfClass(type).ToElements().ToList();
        }
    }
}
