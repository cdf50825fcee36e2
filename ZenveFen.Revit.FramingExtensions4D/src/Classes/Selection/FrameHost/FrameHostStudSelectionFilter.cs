/*
 * Checks run in this order: exclusion list, category presence, membership in
 * GLOBAL_PARAMETERS.allowedCategoriesInt, and family-instance type. The StudInfo and frame host
 * lookup comes last, so earlier rejections never read stud data. References are never selectable.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI.Selection;
using ZenveFen.Revit.FramingExtensions4D.Classes.DataClasses;

namespace ZenveFen.Revit.FramingExtensions4D.Classes.Selection.FrameHost
{
    /// <summary>
    /// Allow elements with host of frame type, no matter wall or another type. Element must be family instance
    /// </summary>
    public class FrameHostStudSelectionFilter : ISelectionFilter
    {
        /// <summary>
        /// The predicate is obtained once per filter instance.
        /// </summary>
        private readonly Predicate<Element> _frameTypePredicate = GLOBAL_STATE.IsValidFrameHostPredicate();
        /// <summary>
        /// Can be set after construction; null excludes nothing, and the sequence is enumerated on
        /// each call.
        /// </summary>
        public IEnumerable<ElementId> ExcludeIDs { get; set; }

        public FrameHostStudSelectionFilter(IEnumerable<ElementId> excludeIDs = null)
        {
            ExcludeIDs = excludeIDs;
        }

        public bool AllowElement(Element element)
        {
            if (element != null)
            {
                if (ExcludeIDs != null)
                    if (ExcludeIDs.Any(x => x == element.Id))
                        return false;

                if (element.Category == null)
                    return false;

                if (!GLOBAL_PARAMETERS.allowedCategoriesInt.Contains(element.Category.Id.IntegerValue))
                    return false;

                if (element is FamilyInstance)
                {
                    try
                    {
                        StudInfo result = StudInfo.GetStudInfoFromElement(element);
                        var fram = result?.GetFrameHost(element.Document);
                        // The test applies to the frame host's ParentHost, not to the element
                        // itself; missing StudInfo, a missing host or any exception gives false.
                        if (fram != null && _frameTypePredicate(fram.ParentHost))
                            return true;

                    }
                    catch
                    {

                    }

                    return false;
                }
                else
                    return false;
            }

            return false;
        }

        public bool AllowReference(Reference refer, XYZ point)
        {
            return false;
        }
    }
}
