/*
 * Opens the shared modify form on the structural framing elements gathered by SelectCategoryInh,
 * together with the documents from DocumentUtils.GetAllDocuments. The form is created first with
 * empty element sets and the export button hidden. The elements are then wrapped and passed to
 * ShowDialog, and the command reports Succeeded only when the dialog closes with OK.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;

using Autodesk.Revit.DB;
using Autodesk.Revit.UI;



namespace ZenveFen.Revit.FramingExtensions4D.Forms
{
    public static class ModifyStructuralFramingsForm
    {
        public static Autodesk.Revit.UI.Result ModifyStructuralFramingTypes(UIApplication uiApp)
        {
            var docs = ZenveFen.ElementUtils.DocumentUtils.GetAllDocuments(uiApp.ActiveUIDocument.Document);

            var modifyForm = new ZenveFen.Revit.Extentions.UValue.ModifyForm(uiApp,
                docs, new List<ElementExtentions.ElementInfoCS>(), new HashSet<ElementExtentions.ElementInfoCS>(), "ModifyStrFraming.xml");

            modifyForm.HideExportoExcelButton();
            var categoryId = BuiltInCategory.OST_StructuralFraming;
            var selectedCategories = new ZenveFen.Revit.Extentions.UValue.SelectCategoryInh(uiApp)
            {
                PredefinedCategory = categoryId
            };
            selectedCategories.GetAllCategories();


            var elements = selectedCategories.Elements.Select(e => new ElementExtentions.ElementInfoCS(e, true)).ToList();


            // An empty result shows a warning and returns Cancelled without opening the form.
            // Closing the dialog any way other than OK also returns Cancelled.
            if (elements.Count > 0)
            {
                modifyForm.ShowDialog(uiApp, docs, elements, new HashSet<ElementExtentions.ElementInfoCS>(elements),
                    new ZenveFen.Revit.Extentions.UValue.ElementBrowserInh.UValueElementInfoControlerTruss("_ElementInfoDataStrFraming.xml"), categoryId, true);
                if (modifyForm.DialogResult == System.Windows.Forms.DialogResult.OK)
                {
                    return Autodesk.Revit.UI.Result.Succeeded;
                }

            }
            else
            {
                ZenveFen.Revit.Extentions.Utilities.MessageBoxUtilities.ShowMessage("No Structural Framing Types found in project.", MessageBoxIcon.Warning, true);
            }

            return Autodesk.Revit.UI.Result.Cancelled;
        }

        /// <summary>
        /// Returns the truss predicate itself when floor trusses are to be modified and its
        /// negation otherwise, so filtering with the result keeps either only trusses or only
        /// non-trusses.
        /// </summary>
        private static Predicate<Element> GetAdditionalFilter(bool isModifyFloorTrusses, Predicate<Element> isFloorTrussPredicate)
        {
            if (isModifyFloorTrusses)
            {
                return isFloorTrussPredicate;
            }
            return x => !isFloorTrussPredicate(x);
        }


    }
}
