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

        /// <summary>The element that the reference points at; null when the document holds none.</summary>
        public static Element GetElement(Document document, Reference reference)
        {
            return document.GetElement(reference);
        }

        /// <summary>The first reference plane of the document with that name; null when none has it.</summary>
        public static ReferencePlane GetRefPlaneByName(string name, Document document)
        {
            return document.GetElementsOfClass<ReferencePlane>().FirstOrDefault(x => x.Name == name);
        }

        /// <summary>
        /// The element of the document with that integer id; null when the document holds none.
        /// </summary>
        public static Element GetElement(Document document, int id)
        {
            return document.GetElement(new ElementId(id));
        }

        /// <summary>
        /// The element of the active document with that integer id; null when there is no active
        /// document or it holds none.
        /// </summary>
        public static Element GetElement(UIApplication uiApplication, int id)
        {
            var document = uiApplication?.ActiveUIDocument?.Document;
            return document == null ? null : GetElement(document, id);
        }

        /// <summary>
        /// The title block types of the document.
        /// </summary>
        public static List<FamilySymbol> GetTitleBlocksFamilySymbols(this Document doc)
        {
            return new FilteredElementCollector(doc).OfCategory(BuiltInCategory.OST_TitleBlocks).OfClass(typeof(FamilySymbol)).Cast<FamilySymbol>().ToList();
        }

        /// <summary>
        /// The element of the document with that unique id; null when the document holds none.
        /// </summary>
        public static Element GetElement(Document document, string uniqueId)
        {
            return string.IsNullOrEmpty(uniqueId) ? null : document.GetElement(uniqueId);
        }

        /// <summary>
        /// The element with that unique id in the document, else in the documents it links; null
        /// when none holds it.
        /// </summary>
        public static Element GetElementFromDocumentOrLinkedDocuments(this Document document, string uniqueId)
        {
            return document.GetAllDocuments().Select(doc => GetElement(doc, uniqueId)).FirstOrDefault(e => e != null);
        }

        /// <summary>The elements of the document of that class (its subclasses included).</summary>
        public static List<Element> GetElementsOfClass(this Document document, Type type)
        {
            return new FilteredElementCollector(document).OfClass(type).ToElements().ToList();
        }

        /// <summary>The types of viewports (the element types of the family "Viewport").</summary>
        public static List<Element> GetViewPortTypes(this Document document)
        {
            return new FilteredElementCollector(document).OfClass(typeof(ElementType)).Cast<ElementType>()
                .Where(t => t.FamilyName == "Viewport").Cast<Element>().ToList();
        }

        /// <summary>The types of section heads.</summary>
        public static List<LineAndTextAttrSymbol> GetAllSectionHeadTypes(this Document document)
        {
            return new FilteredElementCollector(document).OfClass(typeof(LineAndTextAttrSymbol)).OfCategory(BuiltInCategory.OST_SectionHeads)
                .Cast<LineAndTextAttrSymbol>().ToList();
        }

        /// <summary>The view templates of the document.</summary>
        public static List<View> GetViewTemplatesInDocument(this Document document)
        {
            return new FilteredElementCollector(document).OfClass(typeof(View)).Cast<View>().Where(v => v.IsTemplate).ToList();
        }

        /// <summary>The drafting views of the document (templates left out).</summary>
        public static List<View> GetAllDraftingViews(this Document document)
        {
            return new FilteredElementCollector(document).OfClass(typeof(View)).Cast<View>()
                .Where(v => v.ViewType == ViewType.DraftingView && !v.IsTemplate).ToList();
        }

        /// <summary>The schedules of the document.</summary>
        public static List<ViewSchedule> GetSchedules(this Document document)
        {
            return new FilteredElementCollector(document).OfClass(typeof(ViewSchedule)).Cast<ViewSchedule>().ToList();
        }

        /// <summary>The annotation categories of the document.</summary>
        public static List<Category> GetAnnotationCategories(this Document document)
        {
            return document.Settings.Categories.Cast<Category>().Where(c => c.CategoryType == CategoryType.Annotation).ToList();
        }

        /// <summary>The element types of the categories.</summary>
        public static List<Element> GetElementsOfCategoriesWhereIsElementType(this Document document, IEnumerable<Category> categories)
        {
            var ids = new HashSet<ElementId>(categories.Select(c => c.Id));
            return new FilteredElementCollector(document).WhereElementIsElementType().ToList()
                .Where(e => e.Category != null && ids.Contains(e.Category.Id)).ToList();
        }

        /// <summary>The element types of the category.</summary>
        public static List<Element> GetElementsOfCategoriesWhereIsElementType(this Document document, BuiltInCategory category)
        {
            return new FilteredElementCollector(document).OfCategory(category).WhereElementIsElementType().ToList();
        }

        /// <summary>The elements drawn in the view alone (owned by it).</summary>
        public static List<Element> GetElementsOfViewViewSpecific(this View view)
        {
            return new FilteredElementCollector(view.Document).WhereElementIsNotElementType().ToList()
                .Where(e => e.OwnerViewId == view.Id).ToList();
        }

        /// <summary>
        /// The element with that id in the document, else in the documents it links; null when
        /// none holds it.
        /// </summary>
        public static Element GetElementFromDocumentOrLinkedDocuments(this Document document, ElementId id)
        {
            return document.GetAllDocuments().Select(doc => doc.GetElement(id)).FirstOrDefault(e => e != null);
        }

        /// <summary>
        /// The elements of the class (or a class derived from it) in the document.
        /// </summary>
        public static List<T> GetElementsOfClass<T>(this Document document) where T : Element
        {
            return GetElementsOfClass<T>(new[] { document });
        }

        /// <summary>
        /// The elements of the class (or a class derived from it) in each of the documents.
        /// </summary>
        public static List<T> GetElementsOfClass<T>(IEnumerable<Document> documents) where T : Element
        {
            return documents.SelectMany(doc => new FilteredElementCollector(doc).OfClass(typeof(T)).Cast<T>()).ToList();
        }

        /// <summary>
        /// The first element of the class with that name; null when the document holds none.
        /// </summary>
        public static T GetElementByName<T>(this Document document, string name) where T : Element
        {
            return new FilteredElementCollector(document).OfClass(typeof(T)).Cast<T>().FirstOrDefault(e => e.Name == name);
        }

        /// <summary>
        /// The elements of the class and category.
        /// </summary>
        public static List<Element> GetElementsByTypeAndCategory(Document document, Type type, BuiltInCategory category)
        {
            return new FilteredElementCollector(document).OfClass(type).OfCategory(category).ToElements().ToList();
        }

        /// <summary>
        /// The views (sheets among them) made for the assembly.
        /// </summary>
        public static List<View> GetAllAssemblyViews(this AssemblyInstance assembly)
        {
            return new FilteredElementCollector(assembly.Document).OfClass(typeof(View)).Cast<View>()
                .Where(x => x.AssociatedAssemblyInstanceId == assembly.Id).ToList();
        }

        /// <summary>
        /// The elements that the view shows; for a schedule, the elements it lists.
        /// </summary>
        public static List<Element> GetElementsOfView(View view)
        {
            return new FilteredElementCollector(view.Document, view.Id).WhereElementIsNotElementType().ToElements().ToList();
        }

        /// <summary>The elements (not the types) whose bounding boxes meet the box, placed by its transform.</summary>
        public static List<Element> GetElementsByBoundingBoxXYZ(this Document document, BoundingBoxXYZ box)
        {
            XYZ a = box.Transform.OfPoint(box.Min);
            XYZ b = box.Transform.OfPoint(box.Max);
            var outline = new Outline(new XYZ(Math.Min(a.X, b.X), Math.Min(a.Y, b.Y), Math.Min(a.Z, b.Z)),
                new XYZ(Math.Max(a.X, b.X), Math.Max(a.Y, b.Y), Math.Max(a.Z, b.Z)));
            return new FilteredElementCollector(document).WhereElementIsNotElementType()
                .WherePasses(new BoundingBoxIntersectsFilter(outline)).ToElements().ToList();
        }

        /// <summary>The element's bounding box in the view (in the model with no view); null when it has none.</summary>
        public static BoundingBoxXYZ GetBoundingBox(this Element element, View view)
        {
            return element.get_BoundingBox(view);
        }

        /// <summary>
        /// The element types, not the instances, of the category.
        /// </summary>
        public static List<Element> GetElementTypesOfCategory(this Document document, BuiltInCategory category)
        {
            return new FilteredElementCollector(document).OfCategory(category).WhereElementIsElementType().ToElements().ToList();
        }

        /// <summary>The elements (not the types) of the category in the document.</summary>
        public static List<Element> GetElementsOfCategory(this Document doc, BuiltInCategory category)
        {
            return new FilteredElementCollector(doc).OfCategory(category).WhereElementIsNotElementType().ToList();
        }

        /// <summary>The elements (not the types) of the category, those seen in the view where one is given.</summary>
        public static List<Element> GetElementsOfCategory(this Document doc, Category category, View view)
        {
            var collector = view == null ? new FilteredElementCollector(doc) : new FilteredElementCollector(doc, view.Id);
            return collector.OfCategoryId(category.Id).WhereElementIsNotElementType().ToList();
        }

        /// <summary>
        /// Every element of the document that is of the given class or a class derived from it.
        /// </summary>
        public static List<Element> GetElementsOfCategoryClass(Document doc, Type type)
        {
            return new FilteredElementCollector(doc).OfClass(type).ToElements().ToList();
        }

        /// <summary>The elements of the class that keep an entity of the schema.</summary>
        public static List<T> GetElementsWithSchema<T>(Document doc, Guid schemaGuid) where T : Element
        {
            var schema = Autodesk.Revit.DB.ExtensibleStorage.Schema.Lookup(schemaGuid);
            if (schema == null)
            {
                return new List<T>();
            }
            return new FilteredElementCollector(doc).OfClass(typeof(T)).OfType<T>()
                .Where(e => e.GetEntity(schema).IsValid())
                .ToList();
        }
    }
}
