/*
 * Lets the user pick noggings. Given a frame, it asks only that frame. Without one, it checks
 * cached frames and, the first time the element's frame host is met, reads and caches that host's
 * frames. It needs only StudInfo on the element, not StudSelectionFilter.
 */
using System.Linq;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI.Selection;

using ZenveFen.Revit.FramingExtensions4D.Classes.DataClasses;
using ZenveFen.Revit.FramingExtensions4D.Classes.Mark;
using ZenveFen.Revit.FramingExtensions4D.Classes.Services.Search;

namespace ZenveFen.Revit.FramingExtensions4D.Classes.Selection.Filters
{
    public class OnlyNoggingsSelectionFilter : CachedFramesFilter, ISelectionFilter
    {
        private readonly TotalFrame _neededFrame;

        /// <summary>
        /// Chains to the parameterless constructor so the base receives the noggings predicate
        /// before the frame is set.
        /// </summary>
        public OnlyNoggingsSelectionFilter(TotalFrame neededFrame) : this()
        {
            _neededFrame = neededFrame;
        }

        public OnlyNoggingsSelectionFilter() : base((frame, element) => frame.SearchNoggingsByBeamUid(element.UniqueId) != null)
        {
        }

        public bool AllowElement(Element elem)
        {
            try
            {
                var studInfo = StudInfo.GetStudInfoFromElement(elem);
                if (studInfo != null)
                {
                    // A fixed frame bypasses the cache entirely, so elements of other frames are
                    // rejected.
                    if (_neededFrame != null)
                    {
                        if (_neededFrame.SearchNoggingsByBeamUid(elem.UniqueId) != null)
                            return true;

                        return false;
                    }

                    if (CheckInCache(elem))
                        return true;

                    var host = studInfo.GetFrameHost(elem.Document);
                    // A host already cached is not read again, so failing the cache check means
                    // rejection.
                    if (host != null && !IsInCache(host.UniqueId))
                    {
                        var result = host.GetTotalFramesFromElement();
                        if (result != null)
                        {
                            AddToCache(host.UniqueId, result);

                            // The element's frame is the one holding it as any segment; the
                            // element passes only if that frame lists it as a nogging.
                            var frame = result.FirstOrDefault(x => x.FindAnySegmentByBeamUid(elem.UniqueId, out StudType _) != null);
                            if (frame != null && frame.SearchNoggingsByBeamUid(elem.UniqueId) != null)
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

        public bool AllowReference(Reference reference, XYZ position)
        {
            return false;
        }
    }
}
