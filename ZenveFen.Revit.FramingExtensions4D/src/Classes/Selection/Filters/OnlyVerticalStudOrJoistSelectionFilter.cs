/*
 * Stud filter whose default predicate accepts elements found by UniqueId as a vertical stud of a
 * frame; passing another predicate replaces that test and keeps the cache logic.
 */
using System;
using Autodesk.Revit.DB;
using ZenveFen.Revit.FramingExtensions4D.Classes.DataClasses;
using ZenveFen.Revit.FramingExtensions4D.Classes.Services.Search;

namespace ZenveFen.Revit.FramingExtensions4D.Classes.Selection.Filters
{
    public class OnlyVerticalStudOrJoistSelectionFilter : CachedFramesFilterWithExistsInFramePredicate
    {
        public OnlyVerticalStudOrJoistSelectionFilter()
            : this((frame, element) => frame.SearchVerticalStud(element.UniqueId) != null)
        {
        }

        public OnlyVerticalStudOrJoistSelectionFilter(Func<TotalFrame, Element, bool> existInFrame) : base(existInFrame)
        {

        }
    }
}
