/*
 * Reads the current Revit selection and wraps each selected element in an ElementAndDocInstance;
 * the valid variant then drops entries whose element Id or category Id is InvalidElementId.
 */
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;
using System.Collections.Generic;
using System.Linq;

using ZenveFen.Utilities;
using ZenveFen.ElementUtils;
using ZenveFen.BimCore.Models.BimElement;

namespace ZenveFen.BimCore.Utils
{
    public class SelectionUtils
    {
        public static IEnumerable<ElementAndDocInstance> GetValidSelectedElements(UIDocument uiDocument)
        {
            return GetSelectedElements(uiDocument).Where(e => e?.E?.Id != ElementId.InvalidElementId && e?.E?.Category?.Id != ElementId.InvalidElementId);
        }
        /// <summary>
        /// Lazy: the selection is read when enumeration starts, and ids equal to InvalidElementId
        /// are skipped before any element lookup.
        /// </summary>
        public static IEnumerable<ElementAndDocInstance> GetSelectedElements(UIDocument uiDocument)
        {
            var selectedIds = uiDocument.Selection.GetElementIds();
            if (!selectedIds.IsNullOrEmpty())
            {
                foreach (var selectedId in selectedIds)
                {
                    if (selectedId != ElementId.InvalidElementId)
                    {
                        yield return new ElementAndDocInstance() { E = CollectorUtils.GetElement(uiDocument, selectedId) };
                    }
                }
            }
        }
    }
}
