/*
 * Selection filter that accepts studs whose frame, found through the cached-frames logic of its
 * base, lists the element's UniqueId among the added external frame elements; passing another
 * predicate replaces that test.
 */
using System;
using Autodesk.Revit.DB;

using ZenveFen.Revit.FramingExtensions4D.Classes.DataClasses;
using ZenveFen.Revit.FramingExtensions4D.Classes.Services.Search;

namespace ZenveFen.Revit.FramingExtensions4D.Classes.Selection.Filters
{
    public class AddedExternalFreeFrameelementSelectionFilter : CachedFramesFilterWithExistsInFramePredicate
    {
        public AddedExternalFreeFrameelementSelectionFilter()
            : this((frame, element) => frame.SearchAddedExternalFreeStud(element.UniqueId, frame.ExternalAdditionalFrameElements.AddedExternalFrameElements) != null)
        {
        }

        public AddedExternalFreeFrameelementSelectionFilter(Func<TotalFrame, Element, bool> existInFrame) : base(existInFrame)
        {

        }
    }
}
