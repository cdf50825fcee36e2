/*
 * Generic stud selection filter driven by a membership predicate. An element must pass
 * StudSelectionFilter. It is then accepted if a cached frame satisfies the predicate for it, or
 * after its frame host's frames are read and cached for the first time. Subclasses only supply the
 * predicate.
 */
using System;
using System.Linq;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI.Selection;

using ZenveFen.Revit.FramingExtensions4D.Classes.DataClasses;
using ZenveFen.Revit.FramingExtensions4D.Classes.Mark;
using ZenveFen.Revit.FramingExtensions4D.Classes.Services.Search;

namespace ZenveFen.Revit.FramingExtensions4D.Classes.Selection.Filters
{
    public class CachedFramesFilterWithExistsInFramePredicate : CachedFramesFilter, ISelectionFilter
    {
        private readonly ISelectionFilter _frameStudFilter;
        public CachedFramesFilterWithExistsInFramePredicate(Func<TotalFrame, Element, bool> existInFrame) : base(existInFrame)
        {
            _frameStudFilter = new StudSelectionFilter();
        }

        /// <summary>
        /// Virtual so subclasses can add conditions; exceptions from stud info or frame loading
        /// yield false.
        /// </summary>
        public virtual bool AllowElement(Element elem)
        {
            try
            {
                if (_frameStudFilter.AllowElement(elem))
                {
                    if (CheckInCache(elem))
                        return true;

                    var host = StudInfo.GetStudInfoFromElement(elem).GetFrameHost(elem.Document);
                    // Once a host is cached, membership is decided by the cache check above alone.
                    if (host != null && !IsInCache(host.UniqueId))
                    {
                        var result = host.GetTotalFramesFromElement();
                        if (result != null)
                        {
                            AddToCache(host.UniqueId, result);

                            // The predicate is applied only to the frame that holds the element as
                            // any segment.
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

            return false;
        }

        public bool AllowReference(Reference reference, XYZ position)
        {
            return false;
        }
    }
}
