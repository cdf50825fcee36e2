/*
 * Stud filter whose default predicate accepts elements found as a horizontal stud of a frame,
 * searched by UniqueId within the element's document; another predicate can be passed to replace
 * it.
 */
using System;
using Autodesk.Revit.DB;

using ZenveFen.Revit.FramingExtensions4D.Classes.DataClasses;
using ZenveFen.Revit.FramingExtensions4D.Classes.Services.Search;

namespace ZenveFen.Revit.FramingExtensions4D.Classes.Selection.Filters
{
    public class OnlyHorizontalFrameElementSelectionFilter : CachedFramesFilterWithExistsInFramePredicate
    {
        public OnlyHorizontalFrameElementSelectionFilter()
            : this((frame, element) => frame.SearchAnyHorizontalStud(element.UniqueId, element.Document) != null)
        {
        }

        public OnlyHorizontalFrameElementSelectionFilter(Func<TotalFrame, Element, bool> existInFrame) : base(existInFrame)
        {

        }
    }
}
