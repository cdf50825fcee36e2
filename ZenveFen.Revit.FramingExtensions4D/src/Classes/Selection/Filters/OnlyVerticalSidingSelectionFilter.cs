/*
 * A pick filter that accepts an element only when it passes the stud filter and belongs to a frame
 * that finds it among its vertical noggings. Frames are read per host and kept in the cache from
 * CachedFramesFilter, so later picks on the same host are answered through CheckInCache without
 * reading the frames again. References are always refused, so only whole elements can be picked.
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
    public class OnlyVerticalSidingSelectionFilter : CachedFramesFilter, ISelectionFilter
    {
        /// <summary>
        /// The default test: the frame has to find the element by its UniqueId through
        /// SearchVerticalNoggingsByBeamUid.
        /// </summary>
        public static readonly Func<TotalFrame, Element, bool> ExistInFrame =
            (frame, element) => frame.SearchVerticalNoggingsByBeamUid(element.UniqueId) != null;

        /// <summary>
        /// The first gate: an element the stud filter refuses never reaches the frame lookup.
        /// </summary>
        private readonly ISelectionFilter _frameStudFilter;

        public OnlyVerticalSidingSelectionFilter()
            : this(ExistInFrame)
        {
        }

        public OnlyVerticalSidingSelectionFilter(Func<TotalFrame, Element, bool> existInFrame) : base(existInFrame)
        {
            _frameStudFilter = new StudSelectionFilter();
        }

        /// <summary>
        /// Same flow as the shared predicate filter, but the final return calls the static
        /// ExistInFrame, so a predicate passed to the constructor only affects CheckInCache.
        /// </summary>
        public bool AllowElement(Element elem)
        {
            try
            {
                if (_frameStudFilter.AllowElement(elem))
                {
                    // A positive cache answer accepts the element straight away.
                    if (CheckInCache(elem))
                        return true;

                    var host = StudInfo.GetStudInfoFromElement(elem).GetFrameHost(elem.Document);
                    // Frames are read only for a host not yet cached; when the host is cached but
                    // CheckInCache said no, the element falls through to false.
                    if (host != null && !IsInCache(host.UniqueId))
                    {
                        List<TotalFrame> result = host.GetTotalFramesFromElement();
                        if (result != null)
                        {
                            // All of the host's frames are cached before any search, so the next
                            // element of the same host is decided by CheckInCache.
                            AddToCache(host.UniqueId, result);

                            // Picks the frame that holds the element as any segment; the stud type
                            // it reports is discarded.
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

            // Reached on every path that didn't accept, including any exception, which is
            // swallowed and so also refuses the element.
            return false;
        }

        public bool AllowReference(Reference reference, XYZ position)
        {
            // Always false, so face or edge references can never be picked.
            return false;
        }
    }
}
