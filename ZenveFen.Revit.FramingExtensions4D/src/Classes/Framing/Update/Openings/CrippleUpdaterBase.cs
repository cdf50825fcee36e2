using ZenveFen.Revit.FramingExtensions4D.Classes.DataClasses;
using ZenveFen.Revit.FramingExtensions4D.Classes.DataClasses.Opening;
using ZenveFen.Revit.FramingExtensions4D.Classes.Framing.FramingServices;
using ZenveFen.Revit.FramingExtensions4D.Classes.Utils;
using ZenveFen.Revit.FramingExtensions4D.Classes.Intersect;
using Autodesk.Revit.DB;
using System.Collections.Generic;

// ReSharper disable once CheckNamespace
namespace ZenveFen.Revit.FramingExtensions4D.Classes.Framing.Update.Openings
{
    /// <summary>
    /// Cripple base class.
    /// </summary>
    public class CrippleUpdaterBase
    {
        /// <summary>
        /// The vertical segments.
        /// </summary>
        protected readonly List<VerticalFrameSegment> TopCripplesFroBottomCrippleAlign;

        /// <summary>
        /// The vertical segments.
        /// </summary>
        protected readonly List<VerticalFrameSegment> _verticalSegmenstForCripples;

        /// <summary>
        /// Frame host.
        /// </summary>
        protected readonly FramingHost _frameHost;

        /// <summary>
        /// The frame.
        /// </summary>
        protected readonly TotalFrame _frame;

        /// <summary>
        /// Document.
        /// </summary>
        protected readonly Document _doc;

        /// <summary>
        /// The opening.
        /// </summary>
        protected readonly FrameOpening _fOpening;

        /// <summary>
        /// Intersect manager.
        /// </summary>
        protected readonly IProfileIntersectionProvider _intersectManager;

        /// <summary>
        /// Level.
        /// </summary>
        protected readonly Level _frameHostLevel;

        /// <summary>
        /// Constructor.
        /// </summary>
        public CrippleUpdaterBase(List<VerticalFrameSegment> topCripplesFroBottomCrippleAlign, List<VerticalFrameSegment> verticalSegmenstForCripples, FramingHost frameHost, TotalFrame frame, FrameOpening fOpening, IProfileIntersectionProvider intersectManager, Level frameHostLevel)
        {
            // The lists are kept by reference, so changes made here are seen by the caller and the
            // reverse.
            TopCripplesFroBottomCrippleAlign = topCripplesFroBottomCrippleAlign;
            _verticalSegmenstForCripples = verticalSegmenstForCripples;
            _frameHost = frameHost;
            _frame = frame;
            // The document is read from the frame host, so the host must not be null here.
            _doc = frameHost.Document;
            _fOpening = fOpening;
            _intersectManager = intersectManager;
            _frameHostLevel = frameHostLevel;
        }

        /// <summary>
        /// Adds or removes missing cripple beam.
        /// </summary>
        public static void AddRemoveCrippleFramingBeams(int neededCount, FrameOpening fOpening,
            VerticalFrameSegment segment, Document doc)
        {
            // In this setup the side cripples share the set with the main cripples, so one more
            // beam is requested. For example, neededCount 3 leaves the segment with 4 beams.
            if (IsSideProfileOpeningSideCrippleTogetherWithMainCripples(fOpening))
            {
                // + 1 because we have one extra in this set up
                segment.RemoveAddSegmentFramingBeams(neededCount + 1, doc);
            }
            else
            {
                segment.RemoveAddSegmentFramingBeams(neededCount, doc);
            }
        }

        /// <summary>
        /// Checks if the opening is a side cut out profile opening whose side cripples go together with the main cripples.
        /// </summary>
        public static bool IsSideProfileOpeningSideCrippleTogetherWithMainCripples(FrameOpening? fOpening)
        {
            // An absent opening never counts as a side cut-out.
            if (fOpening == null)
            {
                return false;
            }

            // Comparing with true turns a null OpeningInfo into false rather than null.
            return fOpening.OpeningInfo?.HasProfileAndIsSideCutOutOpening(true) == true;
        }
    }
}
