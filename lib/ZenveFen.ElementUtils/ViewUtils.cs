using System.Collections.Generic;
using System.Linq;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;

namespace ZenveFen.ElementUtils
{
    /// <summary>
    /// Views and view types of a document.
    /// </summary>
    public static class ViewUtils
    {
        /// <summary>Selects the element and shows it in the view the user works in.</summary>
        public static void ShowAndSelectElement(this Element element)
        {
            ShowAndSelectElements(new List<Element> { element });
        }

        /// <summary>Selects the elements (of one document) and shows them in the view the user works in.</summary>
        public static void ShowAndSelectElements(this List<Element> elements)
        {
            List<Element> shown = elements.Where(e => e != null).ToList();
            if (shown.Count == 0)
            {
                return;
            }
            List<ElementId> ids = shown.Select(e => e.Id).ToList();
            var uiDocument = new UIDocument(shown[0].Document);
            uiDocument.Selection.SetElementIds(ids);
            uiDocument.ShowElements(ids);
        }

        /// <summary>
        /// The view types of the detail and section families of the document (only those of the
        /// detail family when detailOnly is set).
        /// </summary>
        public static List<ViewFamilyType> GetAllViewTypesDetailAndSection(this Document doc, bool detailOnly)
        {
            return new FilteredElementCollector(doc).OfClass(typeof(ViewFamilyType)).Cast<ViewFamilyType>()
                .Where(x => x.ViewFamily == ViewFamily.Detail || (!detailOnly && x.ViewFamily == ViewFamily.Section))
                .ToList();
        }

        /// <summary>
        /// True when the view's template governs the parameter: the view has a template (every
        /// parameter of a view with a template is taken as governed by it).
        /// </summary>
        public static bool IsParameterControlledByViewsViewTemplate(this View view, BuiltInParameter parameter)
        {
            return view.ViewTemplateId != null && view.ViewTemplateId != ElementId.InvalidElementId;
        }

        /// <summary>
        /// The viewers of the view (the section, elevation and callout marks that show it in other
        /// views): the elements of the viewers category that bear the view's name.
        /// </summary>
        public static List<Element> GetAllViewersFromView(this View view)
        {
            return new FilteredElementCollector(view.Document).OfCategory(BuiltInCategory.OST_Viewers).WhereElementIsNotElementType()
                .ToElements().Where(e => e.Name == view.Name).ToList();
        }

        /// <summary>Sets the view's scale (1 : scale).</summary>
        public static void SetViewScale(this View view, int scale)
        {
            view.Scale = scale;
        }
    }
}
