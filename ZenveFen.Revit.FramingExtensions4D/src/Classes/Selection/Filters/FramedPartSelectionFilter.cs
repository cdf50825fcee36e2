/*
 * Builds a predicate-based selection filter for Revit parts that carry frame info, either on
 * themselves or on their parent part, whose host passes the global frame-host test, optionally
 * minus excluded element ids.
 */
using System.Collections.Generic;
using System.Linq;
using Autodesk.Revit.DB;
using ZenveFen.Revit.FramingExtensions4D.Classes.DataClasses;
using ZenveFen.ElementUtils;
using ZenveFen.ElementUtils.PartUtilities;
using ZenveFen.ElementUtils.SelectionFilter;

namespace ZenveFen.Revit.FramingExtensions4D.Classes.Selection.Filters
{
    public class FramedPartSelectionFilter : NestedSelectionFilter
    {
        public FramedPartSelectionFilter(bool extractPartParent = false, IEnumerable<ElementId> excludeIDs = null)
        {
            // By default frame info is checked on the part itself; extractPartParent switches the
            // check to the part's parent.
            System.Predicate<Element> haveFrameUidForFrameTypePredicate = TotalFrameUtils.HasFrameInfo;
            if (extractPartParent)
                haveFrameUidForFrameTypePredicate = TotalFrameUtils.HasPartParentHasFrameInfo;

            var predicates = new List<System.Predicate<Element>>
            {
                e => CategoryUtils.IsElementOfCategory(e, BuiltInCategory.OST_Parts),
                haveFrameUidForFrameTypePredicate,
                e => GLOBAL_STATE.IsValidFrameHostPredicate()((e as Part).GetPartsHost()),
            };

            if (excludeIDs != null)
                predicates.Add(e => !excludeIDs.Any(x => x == e.Id));

            Filter = new PredicatesSelectionFilter(predicates);
        }
    }
}
