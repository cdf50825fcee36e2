using System.Collections.Generic;
using System.Windows.Forms;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;

namespace ZenveFen.Revit.Extentions.Forms
{
    /// <summary>
    /// A family type browser limited to predefined categories that lists the types of the active
    /// document and of the documents that it links.
    /// </summary>
    public class PredefinedCategoriesProjectFamilyBrowserNonModalWithLinkedDocuments
    {
        private readonly UIApplication _uiApplication;
        private readonly HashSet<BuiltInCategory> _categories;
        private readonly string _caption;

        public PredefinedCategoriesProjectFamilyBrowserNonModalWithLinkedDocuments(UIApplication uiApplication, HashSet<BuiltInCategory> categories, string caption)
        {
            _uiApplication = uiApplication;
            _categories = categories;
            _caption = caption;
        }

        /// <summary>
        /// Shows the browser and returns the chosen type; null when there is no active document
        /// or the user cancels.
        /// </summary>
        public Element PickSymbol(string caption)
        {
            var document = _uiApplication?.ActiveUIDocument?.Document;
            if (document == null)
            {
                return null;
            }
            var controller = new CategoryBrowserController();
            controller.Initialize(_uiApplication);
            using (var form = new CategoryBrowserForm(controller) { IncludeLinkedDocuments = true })
            {
                form.Text = string.IsNullOrWhiteSpace(caption) ? _caption : caption;
                HashSet<ElementId> categoryIds = null;
                CategoryBrowserForm.FillCategories(document, ref categoryIds, _categories, null);
                form.Initialize(_uiApplication, categoryIds, null);
                return form.ShowDialog() == DialogResult.OK ? form.SelectedElement : null;
            }
        }
    }
}
