using System.Collections.Generic;
using System.Linq;
using Autodesk.Revit.DB;
using ZenveFen.Revit.FramingExtensions4D.Classes.DataClasses;
using ZenveFen.Revit.FramingExtensions4D.Classes.DataClasses.Opening;
using ZenveFen.Revit.FramingExtensions4D.Classes.DataClasses.Opening.Cripple;
using ZenveFen.Revit.FramingExtensions4D.Classes.Intersect;
using ZenveFen.Revit.FramingExtensions4D.Classes.Mark;
using ZenveFen.Revit.FramingExtensions4D.Frame;

namespace ZenveFen.Revit.FramingExtensions4D.Classes.Framing.Update.Openings.Cripples.Top
{
    /// <summary>
    /// The lines of an opening's top cripples: one at each place of the placement data along the
    /// cripple zone, from the top of the header up to where the frame's profile is met.
    /// </summary>
    public class TopCrippleSegmentsCalculator : ICrippleSegmentsCalculator
    {
        private readonly FrameOpening _fOpening;
        private readonly TotalFrame _frame;
        private readonly IProfileIntersectionProvider _intersectManager;
        private readonly Document _doc;
        private readonly double _topOffset;

        public TopCrippleSegmentsCalculator(FrameOpening fOpening, TotalFrame frame, IProfileIntersectionProvider intersectManager, Document doc, double topOffset)
        {
            _fOpening = fOpening;
            _frame = frame;
            _intersectManager = intersectManager;
            _doc = doc;
            _topOffset = topOffset;
        }

        public List<VerticalFrameSegment> Calculate(CripplePlacementData placementData)
        {
            var result = new List<VerticalFrameSegment>();
            var start = placementData?.GeomericInfo?.CrippleZoneStartPoint;
            if (start == null)
            {
                return result;
            }
            var fv = _frame.CommonWallFrameInfo.FrameV;
            for (var i = 0; i < placementData.NeededCount; i++)
            {
                var line = GetCrippleLine(start + fv.LeftToRight * (placementData.StartOffset + i * placementData.Spacing));
                if (line != null)
                {
                    result.Add(new VerticalFrameSegment(line, i, FrameSide.Left));
                }
            }
            return result;
        }

        /// <summary>
        /// The cripple's line at the point of the opening's top: from the top of the header's
        /// beams (the top offset above the opening where there are none) up to the frame's top;
        /// null where it has no length.
        /// </summary>
        public Line GetCrippleLine(XYZ pointOnOpeningTop)
        {
            return GetCrippleLine(pointOnOpeningTop, _fOpening.GetHeaderBeams(_doc), _topOffset, _frame, _intersectManager, _doc);
        }

        /// <summary>The same over the given header beams.</summary>
        public static Line GetCrippleLine(XYZ pointOnOpeningTop, List<FamilyInstance> headerBeams, double topOffset, TotalFrame frame,
            IProfileIntersectionProvider intersectManager, Document doc)
        {
            var fv = frame.CommonWallFrameInfo.FrameV;
            var heights = (headerBeams ?? new List<FamilyInstance>())
                .Select(x => x?.get_BoundingBox(null)).Where(x => x != null)
                .SelectMany(box => new[] { box.Min, box.Max })
                .Select(corner => (corner - pointOnOpeningTop).DotProduct(fv.BottomToTop)).ToList();
            var bottom = pointOnOpeningTop + fv.BottomToTop * (heights.Any() ? heights.Max() : topOffset);
            intersectManager.ProvideIntersection(doc, bottom, fv.BottomToTop, out XYZ _, out XYZ top);
            if (top == null || (top - bottom).DotProduct(fv.BottomToTop) <= 1e-6)
            {
                return null;
            }
            return Line.CreateBound(bottom, top);
        }

        /// <summary>
        /// How far past the side of the opening the cripple zone starts: over the trimmers, and
        /// over the kings to the last one's centre where headers do not run into the kings;
        /// width is the trimmers' part.
        /// </summary>
        public static double GetTopCrippleInitialOffset(FrameOpening fOpening, TotalFrame frame, Document doc, FrameSide side, out double width)
        {
            width = 0;
            try
            {
                var trimmers = fOpening.TrimmerStudsManager;
                width = trimmers != null && trimmers.HasCount(side) ? trimmers.GetOffsetWidth(side) : 0;
            }
            catch
            {
                width = 0;
            }
            var offset = width;
            if (!GLOBAL_SETTINGS.IsConnectHeadersToInternalKing(frame.CommonWallFrameInfo.ToolsSettings, GLOBAL_SETTINGS.StandartHeaderStudType))
            {
                offset += fOpening.GetKingPassTrough(doc, side, StudType.HeaderStud, frame);
            }
            return offset;
        }
    }
}
