/*
 * Gathers the structural connection elements through a category selector, wraps each one as an
 * ElementInfoCS and shows them in a modify dialog. The call returns Succeeded only when that
 * dialog closes with OK. It returns Cancelled if nothing is found or the dialog is dismissed any
 * other way. A private helper either passes an element predicate through or negates it.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;
using ZenveFen.Revit.FramingExtensions4D.Properties;
using ZenveFen.ElementExtentions;
using ZenveFen.ElementUtils;
using ZenveFen.Revit.Extentions.UValue;
using ZenveFen.Revit.Extentions.Utilities;

namespace ZenveFen.Revit.FramingExtensions4D.Forms
{
	public static class ModifyStructuralConnectionsForm
	{
		public static Result ModifyStructuralConnectionTypes(UIApplication uiApp)
		{
		    List<Document> documents = uiApp.ActiveUIDocument.Document.GetAllDocuments();

		    // Built with empty lists and no elements; the real items are supplied later to
		    // ShowDialog.
		    ModifyForm form = new ModifyForm(uiApp, documents, new List<ElementInfoCS>(), new HashSet<ElementInfoCS>(),
                "ModifyStrConnections.xml");

            form.HideExportoExcelButton();
		    BuiltInCategory category = BuiltInCategory.OST_StructConnections;
            SelectCategoryInh filterForm = new SelectCategoryInh(uiApp, null);
			filterForm.PredefinedCategory = category;
			filterForm.GetAllCategories();
            // Elements is read only after PredefinedCategory is set and GetAllCategories has run.
            List<ElementInfoCS> allItems = filterForm.Elements.Select(e => new ElementInfoCS(e, true)).ToList();
			if (allItems.Count > 0)
			{
                // Every collected item goes in both as the list and as the starting set.
                form.ShowDialog(uiApp, documents, allItems, new HashSet<ElementInfoCS>(allItems), new ElementBrowserInh.UValueElementInfoControlerTruss("_ElementInfoDataStrConnections.xml"), category, true);
				if (form.DialogResult == DialogResult.OK)
				{
					return Result.Succeeded;
				}
			}
			else
			{
				MessageBoxUtilities.ShowMessage("No Structural Connection Types found in project.", MessageBoxIcon.Warning, true, false);
			}
			return Result.Cancelled;
		}

		/// <summary>
		/// Returns the given predicate unchanged when the flag is true, otherwise its negation, so
		/// an element the predicate accepts is rejected when the flag is false.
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
