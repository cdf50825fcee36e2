/*
 * Lets the user pick bracing beams. An element must first pass StudSelectionFilter. It is then
 * accepted if a cached frame holds it as a bracing beam, or, the first time its frame host is met,
 * after that host's frames are read and cached. References are never selectable.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI.Selection;

using ZenveFen.Revit.FramingExtensions4D.Classes.DataClasses;
using ZenveFen.Revit.FramingExtensions4D.Classes.Mark;
using ZenveFen.Revit.FramingExtensions4D.Classes.Services.Search;

namespace ZenveFen.Revit.FramingExtensions4D.Classes.Selection.Filters
{
    public class BraceSelectionFilter : CachedFramesFilter, ISelectionFilter
    {
        /// <summary>
        /// Default membership test, also reachable from other code: the frame's bracing-beam search
        /// finds the element's UniqueId.
        /// </summary>
        public static readonly Func<TotalFrame, Element, bool> ExistInFrame =
            (frame, element) => frame.SearchBracingBeams(element.UniqueId) != null;

        private readonly ISelectionFilter _frameStudFilter;

        public BraceSelectionFilter()
        : this(ExistInFrame)
        {
        }

        public BraceSelectionFilter(Func<TotalFrame, Element, bool> existInFrame) : base(existInFrame)
        {
            _frameStudFilter = new StudSelectionFilter();
        }

        public bool AllowElement(Element elem)
        {
            try
            {
                if (_frameStudFilter.AllowElement(elem))
                {
                    if (CheckInCache(elem))
                        return true;

                    var host = StudInfo.GetStudInfoFromElement(elem).GetFrameHost(elem.Document);
                    // A host whose frames are already cached is not read again, so an element that
                    // failed the cache check above is rejected.
                    if (host != null && !IsInCache(host.UniqueId))
                    {
                        List<TotalFrame> result = host.GetTotalFramesFromElement();
                        if (result != null)
                        {
                            AddToCache(host.UniqueId, result);

                            // Picks the frame that holds the element as any segment, then applies
                            // the bracing test to that frame only.
                            var frame = result.FirstOrDefault(x => x.FindAnySegmentByBeamUid(elem.UniqueId, out StudType _) != null);
                            if (frame != null)
                                return ExistInFrame(frame, elem);
                        }
                    }
                }
            }
            catch
            {
            }

            // Any exception while reading stud info or frames also ends here as a rejection.
            return false;
        }

        public bool AllowReference(Reference reference, XYZ position)
        {
            return false;
        }
    }
}
