using System.Collections.Generic;
using System.Linq;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;
using Autodesk.Revit.UI.Selection;
using ZenveFen.Geometry;

namespace ZenveFen.ElementUtils
{
    /// <summary>
    /// What the user selected, and asking the user to pick.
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

        public static void ClearSelection(this UIDocument uiDocument)
        {
            uiDocument?.Selection.SetElementIds(new List<ElementId>());
        }

        /// <summary>The selected elements that the filter allows (all of them with no filter).</summary>
        public static List<Element> GetElementsFromSelection(this UIDocument uiDocument, ISelectionFilter filter)
        {
            return uiDocument.GetSelectionElements().Where(e => filter == null || filter.AllowElement(e)).ToList();
        }

        /// <summary>The selected elements whose category is one of the given ones (by their integer ids).</summary>
        public static List<Element> GetElementsFromSelection(this UIDocument uiDocument, List<int> categoryIds)
        {
            return uiDocument.GetSelectionElements()
                .Where(e => e.Category != null && categoryIds.Contains(e.Category.Id.IntegerValue))
                .ToList();
        }

        /// <summary>The selected family instances that the filter allows.</summary>
        public static List<FamilyInstance> GetFamilyInstancesFromSelection(this UIDocument uiDocument, ISelectionFilter filter)
        {
            return uiDocument.GetElementsFromSelection(filter).OfType<FamilyInstance>().ToList();
        }

        /// <summary>
        /// The selected family instances the filter allows; when there are none, the user is asked to
        /// pick them (an empty list when the user cancels).
        /// </summary>
        public static List<FamilyInstance> GetSelectedFamilyInsatncesOrPrompt(this UIDocument uiDocument, ISelectionFilter filter, string prompt)
        {
            return uiDocument.GetSelectedElementsOrPrompt(filter, prompt).OfType<FamilyInstance>().ToList();
        }

        /// <summary>
        /// Asks the user to pick one element the filter allows; null when the user cancels. With
        /// clearSelection the selection is emptied first.
        /// </summary>
        public static Element PromptUserToSelectInModel(this UIDocument uiDocument, ObjectType objectType, ISelectionFilter filter, string prompt, bool clearSelection = false)
        {
            if (clearSelection)
            {
                uiDocument.ClearSelection();
            }
            try
            {
                var reference = uiDocument.Selection.PickObject(objectType, filter, prompt);
                var element = uiDocument.Document.GetElement(reference);
                return element != null && (filter == null || filter.AllowElement(element)) ? element : null;
            }
            catch (Autodesk.Revit.Exceptions.OperationCanceledException)
            {
                return null;
            }
        }

        /// <summary>
        /// As the pick in the active document of the running application.
        /// </summary>
        public static Element PromptUserToSelectInModel(this UIApplication uiApplication, ObjectType objectType, ISelectionFilter filter, string prompt, bool clearSelection = false)
        {
            return uiApplication.ActiveUIDocument.PromptUserToSelectInModel(objectType, filter, prompt, clearSelection);
        }

        /// <summary>
        /// Asks the user to pick elements the filter allows, one after another, until count of them
        /// are picked (with count 0, until the user ends the pick with Escape); Escape ends it early
        /// and keeps what was picked. An element picked twice counts once. With clearSelection the
        /// selection is emptied first; with selectPicked the picked elements are selected after.
        /// </summary>
        public static List<Element> PromptUserToSelectInModelMultiEscape(this UIDocument uiDocument, ObjectType objectType, ISelectionFilter filter, string prompt,
            bool clearSelection, int count, bool selectPicked)
        {
            if (clearSelection)
            {
                uiDocument.ClearSelection();
            }
            var picked = new List<Element>();
            while (count <= 0 || picked.Count < count)
            {
                Element element = uiDocument.PromptUserToSelectInModel(objectType, filter, prompt);
                if (element == null)
                {
                    break;
                }
                if (picked.All(e => e.Id != element.Id))
                {
                    picked.Add(element);
                }
            }
            if (selectPicked)
            {
                uiDocument.SelectElements(picked);
            }
            return picked;
        }

        /// <summary>
        /// Asks the user to pick one element the filter allows, and gives the point picked on it;
        /// null (and no point) when the user cancels.
        /// </summary>
        public static Element PromptUserToSelectInModel(this UIDocument uiDocument, ObjectType objectType, ISelectionFilter filter, string prompt, out XYZ pickedPoint, bool clearSelection = false)
        {
            pickedPoint = null;
            if (clearSelection)
            {
                uiDocument.ClearSelection();
            }
            try
            {
                var reference = uiDocument.Selection.PickObject(objectType, filter, prompt);
                var element = uiDocument.Document.GetElement(reference);
                if (element == null || (filter != null && !filter.AllowElement(element)))
                {
                    return null;
                }
                pickedPoint = reference.GlobalPoint;
                return element;
            }
            catch (Autodesk.Revit.Exceptions.OperationCanceledException)
            {
                return null;
            }
        }

        /// <summary>
        /// Asks the user to pick one object (an element, a face...) the filter allows; null when the
        /// user cancels.
        /// </summary>
        public static Reference PromptUserToSelectInModelReference(this UIDocument uiDocument, ObjectType objectType, ISelectionFilter filter, string prompt)
        {
            try
            {
                var reference = uiDocument.Selection.PickObject(objectType, filter, prompt);
                return reference != null && (filter == null || filter.AllowReference(reference, reference.GlobalPoint)) ? reference : null;
            }
            catch (Autodesk.Revit.Exceptions.OperationCanceledException)
            {
                return null;
            }
        }

        /// <summary>Asks the user to pick a planar face; null when the user cancels.</summary>
        public static FaceAndTransfom PromptToSelectPlanarFace(this UIDocument uiDocument, string prompt)
        {
            var filter = new SelectionFilter.PlanarFaceSelectionFilter(uiDocument.Document);
            return filter.GetFaceFromReference(PromptUserToSelectInModelReference(uiDocument, ObjectType.Face, filter, prompt));
        }

        /// <summary>
        /// The selected elements the filter allows; when there are none, the user is asked to pick
        /// them (an empty list when the user cancels).
        /// </summary>
        public static List<Element> GetSelectedElementsOrPrompt(this UIDocument uiDocument, ISelectionFilter filter, string prompt)
        {
            var selected = uiDocument.GetElementsFromSelection(filter);
            if (selected.Count > 0)
            {
                return selected;
            }
            try
            {
                return uiDocument.Selection.PickObjects(ObjectType.Element, filter, prompt)
                    .Select(r => uiDocument.Document.GetElement(r))
                    .Where(e => e != null)
                    .ToList();
            }
            catch (Autodesk.Revit.Exceptions.OperationCanceledException)
            {
                return new List<Element>();
            }
        }

        /// <summary>
        /// The first selected element the filter allows, else one the user picks (with clearSelection
        /// after the selection is emptied); null when cancelled.
        /// </summary>
        public static Element GetElementFromSelectionOrPrompt(Document document, ISelectionFilter filter, string prompt, bool clearSelection = false)
        {
            var uiDocument = new UIDocument(document);
            return uiDocument.GetElementsFromSelection(filter).FirstOrDefault()
                ?? uiDocument.PromptUserToSelectInModel(ObjectType.Element, filter, prompt, clearSelection);
        }

        /// <summary>Makes the elements the selection; with show, the view is brought to them.</summary>
        public static void SelectElements(this UIDocument uiDocument, List<Element> elements, bool show = false)
        {
            var ids = (elements ?? new List<Element>()).Where(e => e != null).Select(e => e.Id).ToList();
            uiDocument.Selection.SetElementIds(ids);
            if (show && ids.Count > 0)
            {
                uiDocument.ShowElements(ids);
            }
        }

        /// <summary>Makes the elements the selection of the document.</summary>
        public static void SelectElementsInDocument<T>(this UIDocument uiDocument, IEnumerable<T> elements) where T : Element
        {
            uiDocument.SelectElements((elements ?? Enumerable.Empty<T>()).Cast<Element>().ToList());
        }

        /// <summary>Makes the element the selection; with show, the view is brought to it.</summary>
        public static void SelectElement(this UIDocument uiDocument, Element element, bool show = false)
        {
            uiDocument.SelectElements(new List<Element> { element }, show);
        }

        public static void SelectElements(this List<Element> elements, UIDocument uiDocument, bool show = false)
        {
            uiDocument.SelectElements(elements, show);
        }
    }
}
