/*
 * Filters a pick so that only studs created by the split-stud command can be chosen. An element
 * must first pass the wrapped filter; its frame is then found and checked for a split record
 * matching the stud's original segment and index. Frames that were looked up are kept in a cache
 * so later elements from the same frame skip the costly frame lookup. Every failure, including
 * exceptions, ends in rejection, and references are never allowed.
 */
using System.Collections.Generic;

using Autodesk.Revit.DB;
using Autodesk.Revit.UI.Selection;

using ZenveFen.Common;
using ZenveFen.Geometry;
using ZenveFen.Revit.FramingExtensions4D.Classes.DataClasses;
using ZenveFen.Revit.FramingExtensions4D.Classes.Framing.Nogging;
using ZenveFen.Revit.FramingExtensions4D.Classes.Mark;
using ZenveFen.Revit.FramingExtensions4D.Classes.Selection;
using ZenveFen.Revit.FramingExtensions4D.Classes.Services.Search;



namespace ZenveFen.Revit.FramingExtensions4D.Classes.Split.StudSplit
{
    public class SplitedStudSelectionFilter : ISelectionFilter
    {
        private readonly ISelectionFilter _studFilter;

        /// <summary>
        /// Filled only with frames whose first looked-up stud failed validation; a frame whose stud
        /// passed is returned at once and not cached.
        /// </summary>
        private readonly List<TotalFrame> _cache = new List<TotalFrame>();
        public SplitedStudSelectionFilter(ISelectionFilter studFilter)
        {
            _studFilter = studFilter;
        }

        public bool AllowElement(Element elem)
        {
           

            if (_studFilter.AllowElement(elem))
            {
                try
                {
                    bool continueSearch;
                    // A hit in a cached frame that passes validation accepts the element without
                    // rebuilding the frame.
                    if (CheckInCache(elem, out continueSearch))
                    {
                        return true;
                    }
                    // False when the element was found in a cached frame but failed validation, so
                    // the element is rejected without another lookup.
                    if (continueSearch)
                    {
                        var frame = ExtractFrameRelatedDataFromElement.GetFrameFromStud(elem);
                        if (frame != null && frame.CommonWallFrameInfo != null)
                        {
                            if (IsValid(frame, elem))
                            {
                                return true;
                            }
                            // Cached so that other studs of this frame are resolved by
                            // CheckInCache.
                            _cache.Add(frame);
                        }

                    }
                    
                }
                catch 
                {
                }
            }
            
           return false;
        }

        /// <summary>
        /// Always false, so the filter accepts whole elements and never references or subelements.
        /// </summary>
        public bool AllowReference(Reference reference, XYZ position)
        {
            return false;
        }

        /// <summary>
        /// Sets continueSearch to false as soon as any cached frame contains the element's unique
        /// id, even if validation then fails; an exception while scanning leaves the current
        /// result.
        /// </summary>
        private bool CheckInCache(Element elem, out bool continueSearch)
        {
            continueSearch = true;
            try
            {
                foreach (var frame in _cache)
                {
                    StudType tp;
                    var segment = frame.FindAnySegmentByBeamUid(elem.UniqueId, out tp);
                    if (segment != null)
                    {
                        continueSearch = false;
                        if (IsValid(frame, elem))
                        {
                            return true;
                        }
                    }
                }
            }
            catch
            {

            }

            return false;
        }
        /// <summary>
        /// Maps the split stud's unique id back to its original vertical segment and beam index,
        /// then asks the frame's stud split repository for a record with that segment uid and
        /// index; a missing segment or an exception gives false.
        /// </summary>
        public bool IsValid(TotalFrame frame, Element elem)
        {
            try
            {
                string index;
                var original =
                    VerticalFreeNoggingsFromHorSplitter.GetVerticalOriginalSegmentFromSplitedStudInstaceUid(frame,
                        elem.Document, elem.UniqueId, out index);
                if (original != null)
                {
                    return frame.SplitsOfFrame.StudSplits.IsOriginalStudSplitedBySplitStudCommand(StudSplitter.GetStudSegmentUid(original), index);
                }
            }
            catch
            {
            }

            return false;
        }
    }
}
