/*
 * Lets the user pick one opening out of a joined opening, either by its outermost trimmer or king
 * stud or by the opening element itself. The base predicate matches the most-left or most-right
 * vertical element of a joined opening in cached frames. When that fails, an opening accepted by
 * OpeningSelectionFilter is admitted by caching the main frame of its host.
 * GetSelectedOpeningAndFrame and GetFromCache read only those cached frames, so they return null
 * for an element whose host was never cached by AllowElement.
 */
using System.Collections.Generic;
using System.Linq;
using Autodesk.Revit.ApplicationServices;
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.Structure;
using ZenveFen.Revit.FramingExtensions4D.Classes.DataClasses;
using ZenveFen.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.Config;
using ZenveFen.Revit.FramingExtensions4D.Classes.DataClasses.Opening;
using ZenveFen.Revit.FramingExtensions4D.Classes.Framing.FramingServices;
using ZenveFen.Revit.FramingExtensions4D.Classes.Services.Search;
using ZenveFen.ElementUtils;

namespace ZenveFen.Revit.FramingExtensions4D.Classes.Selection.Filters.Openings
{
    public class SingleOpeningInJoinedOpeningSelectionFilter : ElementHasOpeningInfoBase
    {
        /// <summary>
        /// Joined openings are allowed here, so an opening that belongs to a joined opening passes
        /// this inner check.
        /// </summary>
        private readonly OpeningSelectionFilter _openingFilter = new OpeningSelectionFilter()
        {
            DontAllowJoinedOpeninings = false
        };

        /// <summary>
        /// The base predicate uses the overload without an out value, so the opening uid it finds
        /// is discarded.
        /// </summary>
        public SingleOpeningInJoinedOpeningSelectionFilter() : base((frame,
            element) => IsMostLeftOrRightVerticalElementOfJoinedOpening(frame, element))
        {
        }

        public override bool AllowElement(Element element)
        {
            // Stud path first: an outer vertical element of a joined opening passes through the
            // base filter's cache.
            if (base.AllowElement(element))
                return true;

            if (_openingFilter.AllowElement(element))
            {
                // The opening's host is looked up so its frames can be cached. A host that is not
                // a HostObject leads to rejection.
                var host = (element as FamilyInstance).Host as HostObject;
                if (host != null)
                {
                    if (!IsInCache(host.UniqueId))
                    {
                        // Only the first frame whose configuration type is a main frame is cached,
                        // under the host's UniqueId. A host without such a frame stays uncached
                        // and the opening is rejected.
                        var frame = host.GetTotalFramesFromElement()
                            .FirstOrDefault(x => x.GetConfigurationType().IsMainFrame());
                        if (frame != null)
                        {
                            AddToCache(host.UniqueId, new List<TotalFrame>() {frame});
                        }
                    }
                    // Also true when the host was cached earlier, for example by the stud path,
                    // without checking this opening against that frame.
                    if (IsInCache(host.UniqueId))
                        return true;
                }
            }

            return false;
        }

        /// <summary>
        /// If the element is an outer stud, openingUid comes from the opening found by that search.
        /// Otherwise the element is treated as the opening itself: openingUid is its own UniqueId
        /// and the frame is the first cached one where SearchOpening finds it. In that case
        /// openingUid is set even when no frame is found.
        /// </summary>
        public WallAndFrames GetSelectedOpeningAndFrame(Element selectedElement, out string openingUid)
        {
            var frame = Cache.Values.SelectMany(x => x)
                .FirstOrDefault(x => IsMostLeftOrRightVerticalElementOfJoinedOpening(x, selectedElement));
            if (frame == null)
            {
                openingUid = selectedElement.UniqueId;
                frame = Cache.Values.SelectMany(x => x)
                    .FirstOrDefault(x => x.SearchOpening(selectedElement.UniqueId, null, true) != null);
            }
            else
                IsMostLeftOrRightVerticalElementOfJoinedOpening(frame, selectedElement, out openingUid);

            if (frame != null)
            {
                // The result holds just the one matched frame, with the host taken from that
                // frame's common wall info.
                return new WallAndFrames(frame.CommonWallFrameInfo.GetFrameHost(selectedElement.Document))
                {
                    Frames = new List<TotalFrame>() { frame }
                };
            }

            return null;
        }

        /// <summary>
        /// Looks only at the outermost trimmer studs of joined openings, not at king studs. Returns
        /// the first cached frame matching the element's UniqueId, paired with the wall resolved
        /// from that frame's cache key.
        /// </summary>
        public WallAndFrames GetFromCache(Element elem, out FrameOpening joinedOpening)
        {
            joinedOpening = null;
            try
            {
                foreach (var cacheEntry in Cache)
                {
                    foreach (var frame in cacheEntry.Value)
                    {
                        if (frame.SearchJoinedOpeningMostLeftRightTrimmerStuds(elem.UniqueId, out joinedOpening) != null)
                        {
                            var wall = CollectorUtils.GetElement(elem.Document, cacheEntry.Key);
                            var res = new WallAndFrames(new FramingHost(wall));
                            res.AddFrame(frame);
                            return res;
                        }
                    }
                }
            }
            catch
            {
            }

            // Also reached when a search throws, because the exception is swallowed.
            return null;
        }


        private static bool IsMostLeftOrRightVerticalElementOfJoinedOpening(TotalFrame frame, Element element)
        {
            string str;
            return IsMostLeftOrRightVerticalElementOfJoinedOpening(frame, element, out str);
        }

        /// <summary>
        /// Because || short-circuits, the king-stud search runs only when the trimmer search
        /// returns null. If both openings end up set, the king-stud uid wins since it is assigned
        /// last.
        /// </summary>
        private static bool IsMostLeftOrRightVerticalElementOfJoinedOpening(TotalFrame frame, Element element, out string openingUid)
        {
            openingUid = null;
            FrameOpening trimmerOpening;
            // Initialized because the short-circuit can skip the call that would assign it.
            FrameOpening kingStudOpening = null;
            var res = frame.SearchJoinedOpeningMostLeftRightTrimmerStuds(element.UniqueId, out trimmerOpening) != null ||
                      frame.SearchKingStudsByBeamUid(element.UniqueId, out kingStudOpening, true) != null;
            if (trimmerOpening != null)
                openingUid = trimmerOpening.OpeningInfo.OpeningUID;
            if (kingStudOpening != null)
                openingUid = kingStudOpening.OpeningInfo.OpeningUID;

            return res;
        }
    }
}
