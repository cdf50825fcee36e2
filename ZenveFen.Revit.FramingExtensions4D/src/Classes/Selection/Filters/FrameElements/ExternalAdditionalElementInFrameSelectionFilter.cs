/*
 * Decides whether an element is a framing beam created for an external horizontal additional
 * element of a cached frame, and finds that frame. The predicate given to the cached-frames base
 * requires a horizontal manager and a matching external entry. GetAdditionalExternal does the
 * actual lookup, and GetFrame scans all cached frames with the same predicate.
 */
using System;
using System.Linq;
using Autodesk.Revit.DB;
using ZenveFen.Revit.FramingExtensions4D.Classes.DataClasses;
using ZenveFen.Revit.FramingExtensions4D.Classes.DataClasses.AdditionalElement;

namespace ZenveFen.Revit.FramingExtensions4D.Classes.Selection.Filters.FrameElements
{
    public class ExternalAdditionalElementInFrameSelectionFilter : CachedFramesFilterWithExistsInFramePredicate
    {
        /// <summary>
        /// Must be static because the parameterless constructor passes it to this(...), where
        /// instance members cannot be used.
        /// </summary>
        private static readonly Func<TotalFrame, Element, bool> _existInFrame =
            (frame, element) =>
        {
            return (frame?.AdditionalElementsManager?.Horizontal != null && GetAdditionalExternal(frame,element)!= null);
        };
        /// <summary>
        /// Returns null at the first missing link: the frame, the manager or the horizontal list.
        /// Otherwise it returns the first external entry whose created segment's beam manager
        /// reports the element's UniqueId as present. Entries without a segment, profile curve or
        /// beam manager are skipped.
        /// </summary>
        public static AdditionalElementCreateData GetAdditionalExternal(TotalFrame frame, Element element)
        {
            if (frame == null)
                return null;
            var mngr = frame.AdditionalElementsManager;
            if (mngr == null)
                return null;
            var allHor = mngr.GetAllHorizontal();
            if (allHor == null)
                return null;
            return allHor.Where(x=>x.HorizontalAdditionalElementType.IsExternal() && x.CreatedSegment?.ProfileCurve?.FramingBeamsMngr!=null)
                .FirstOrDefault(x=>x.CreatedSegment.ProfileCurve.FramingBeamsMngr.IsBeamPresent(element.UniqueId));
        }

        public ExternalAdditionalElementInFrameSelectionFilter():this(_existInFrame)
        {
        }

        public ExternalAdditionalElementInFrameSelectionFilter(Func<TotalFrame, Element, bool> existInFrame): base(existInFrame)
        {
        }

        public TotalFrame GetFrame(Element element)
        {
            // Always uses the static default predicate, even when another predicate was passed to
            // the second constructor.
            return Cache.Values.SelectMany(x => x)
                .FirstOrDefault(x => _existInFrame(x, element));
        }
    }
}
