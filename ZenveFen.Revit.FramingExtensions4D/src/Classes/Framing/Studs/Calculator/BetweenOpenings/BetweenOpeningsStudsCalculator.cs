/*
 * Computes stud positions as distances from the frame's start point, then turns them into stud
 * segments. GetLeftRightStudGroups measures the frame, gets the openings as sorted, joined spans
 * from GetOpeningSpans, and walks the stretches between the side offsets and those spans, with
 * LayStretch filling each stretch. The distances are then kept to the frame, cleared of those
 * inside a span and of near-duplicates, and mapped to points on the datum plane's layer surface.
 * The host profile cuts those points into segments, and the right group is always returned empty.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Autodesk.Revit.DB;
using ZenveFen.ElementUtils;
using ZenveFen.Geometry;
using ZenveFen.Geometry.Comparers;
using ZenveFen.Revit.FramingExtensions4D.Classes.DataClasses;
using ZenveFen.Revit.FramingExtensions4D.Classes.DataClasses.Opening;
using ZenveFen.Revit.FramingExtensions4D.Classes.Intersect;
using ZenveFen.Revit.FramingExtensions4D.Frame;

namespace ZenveFen.Revit.FramingExtensions4D.Classes.Framing.Studs.Calculator.BetweenOpenings
{
    /// <summary>
    /// Lays the studs of a frame with openings stretch by stretch: between the frame's ends and its
    /// openings, at the stud spacing, counted from the edges that the alignment type names (the
    /// opening's sides, or its king studs' outer sides or axes); none stands inside an opening. All
    /// studs go to the left group.
    /// </summary>
    public class BetweenOpeningsStudsCalculator : BySpacingStudCalculator, IStudsCalculator
    {
        private const double Tolerance = 1e-6;
        private readonly WallFramingManager _frameManager;

        public BetweenOpeningsStudsCalculator(WallFramingManager frameManager) : base(frameManager)
        {
            _frameManager = frameManager;
        }

        public new void GetLeftRightStudGroups(out VerticalFrameSegmentGroup leftVerticalSegmentGroup,
            out VerticalFrameSegmentGroup rightVerticalSegmentGroup)
        {
            // Both groups are created before any early return, so every exit hands back non-null,
            // possibly empty groups.
            leftVerticalSegmentGroup = new VerticalFrameSegmentGroup(FrameSide.Left);
            rightVerticalSegmentGroup = new VerticalFrameSegmentGroup(FrameSide.Right);
            TotalFrame frame = _frameManager.Frame;
            if (frame.DefaultFrameInfo.DefaultVerticalStudsInfo.AddStuds == false)
            {
                return;
            }
            try
            {
                var info = frame.CommonWallFrameInfo;
                var options = info.ToolsSettings.StudsBetweenOpeningOptions;
                XYZ leftToRight = info.StartToEndDirection.GetXYZ();
                XYZ bottomToTop = _frameManager.DatumPlane.BottomToTop;
                XYZ startPoint = null;
                XYZ endPoint = null;
                _frameManager.GetStartEndPointsForVerticalStudPlacement(frame, leftToRight, ref startPoint, ref endPoint);
                double length = _frameManager.DatumPlane.GetDistanceOnSurface(startPoint, endPoint, info.FrameV.LeftToRight);
                double spacing = info.SPLM;
                // A zero or negative spacing would never advance the loop in LayStretch, so the
                // method gives up here with empty groups.
                if (spacing <= Tolerance)
                {
                    return;
                }

                var positions = new List<double>();
                // Every position is a distance from startPoint along the frame's left-to-right
                // direction, the same measure GetOpeningSpans uses. The first stud stands at the
                // left offset plus the left side offset.
                double stretchStart = info.DGL1 + frame.GetSideOffset(FrameSide.Left);
                positions.Add(stretchStart);
                bool startsAtOpening = false;
                var spans = GetOpeningSpans(frame, startPoint, options.AlignmentType).ToList();
                foreach (var opening in spans)
                {
                    // Only the first stretch starts at the frame side; each later one starts at
                    // the right end of the previous span.
                    LayStretch(positions, stretchStart, opening.Item1, startsAtOpening, true, spacing, info, options);
                    stretchStart = opening.Item2;
                    startsAtOpening = true;
                }
                double stretchEnd = length - info.DGR1 - frame.GetSideOffset(FrameSide.Right);
                LayStretch(positions, stretchStart, stretchEnd, startsAtOpening, false, spacing, info, options);
                // The last stud stands at the right offset in from the frame's end, matching the
                // first stud on the left.
                positions.Add(stretchEnd);

                var intersectionManager = new IntersectManager(TopBottomProfileDetector.GetFrameFrameHostProfileForStuds(_frameManager), _frameManager.DatumPlane);
                // A position exactly on a span's edge is kept, because only values strictly inside
                // a span are dropped.
                var points = positions.Where(x => x >= -Tolerance && x <= length + Tolerance && !spans.Any(o => x > o.Item1 + Tolerance && x < o.Item2 - Tolerance))
                    .Distinct(new DoubleEqualityComparer())
                    .Select(x => _frameManager.DatumPlane.OffsetPointOnLayerSurface(startPoint, leftToRight, x, false, true))
                    .SelectMany(p => intersectionManager.Intersect(1, spacing, p, leftToRight, _frameManager.FrameHostProfile.ProfilePlane, bottomToTop, 0.01))
                    .ToList();
                AddSegments(leftVerticalSegmentGroup, points, new XYZ_ByDirectionComparer(bottomToTop), 0.01, FrameSide.Left);
            }
            catch
            {
                // a frame that fails keeps the studs laid so far
            }
        }

        /// <summary>
        /// The studs of one stretch, inside it: counted from its start when an opening ends there
        /// (from its end when the alignment takes the openings' left sides, or when no opening
        /// bounds the start), the first one at the first or last offset instead of a spacing when
        /// the options say so.
        /// </summary>
        private static void LayStretch(List<double> positions, double start, double end, bool startsAtOpening, bool endsAtOpening,
            double spacing, CommonFrameInfo info, StudsBetweenOpeningOptions options)
        {
            // A stretch that is empty or inverted, for example where a span starts before the
            // first stud, adds nothing.
            if (end - start <= Tolerance)
            {
                return;
            }
            // The first stretch, which has no opening at its start, is counted back from the
            // opening at its end. The last stretch has no opening at its end, so it is always
            // counted from its start.
            bool fromEnd = endsAtOpening && (!startsAtOpening || options.AlignmentType == BetweenOpeningsStudAlignmentType.AlignWithOpeningLeftSide);
            // fromEnd already implies endsAtOpening, so for a count from the end this only checks
            // the option. The offset is used only when counting starts at an opening edge.
            double first = options.UseFirstLastOffsetForOpenings && (fromEnd ? endsAtOpening : startsAtOpening)
                ? (fromEnd ? info.DGR1 : info.DGL1)
                : spacing;
            if (first <= Tolerance)
            {
                first = spacing;
            }
            // With start 0.5, end 10 and spacing 2 counted from the start, studs go at 2.5, 4.5,
            // 6.5 and 8.5. The stretch's own ends get none, because a spacing of 10 is not below
            // the stretch length of 9.5.
            for (double d = first; d < end - start - Tolerance; d += spacing)
            {
                positions.Add(fromEnd ? end - d : start + d);
            }
        }

        /// <summary>
        /// The stretches the openings take along the frame (from its start), in order, overlapping
        /// ones joined: the openings' sides, or their king studs' outer sides or axes.
        /// </summary>
        private IEnumerable<Tuple<double, double>> GetOpeningSpans(TotalFrame frame, XYZ startPoint, BetweenOpeningsStudAlignmentType alignment)
        {
            Document doc = _frameManager.FrameHost.Document;
            XYZ measure = frame.CommonWallFrameInfo.FrameV.LeftToRight;
            double Along(XYZ p) => _frameManager.DatumPlane.GetDistanceOnSurface(startPoint, p, measure);
            var spans = new List<Tuple<double, double>>();
            foreach (FrameOpening opening in frame.FrameOpenings ?? new List<FrameOpening>())
            {
                // Openings without king studs, or with an alignment that ignores them, fall back
                // to their profile extents below.
                var kings = alignment.IsKingsDependant() ? opening.GetKingBeams(doc).Where(x => x?.Location is LocationCurve).ToList() : new List<FamilyInstance>();
                if (kings.Any())
                {
                    // A king's position is taken from its location curve's start point, and its
                    // half width from half its B size.
                    var axes = kings.Select(x => Tuple.Create(Along(((LocationCurve)x.Location).Curve.GetEndPoint(0)), x.GetBeamB() / 2)).ToList();
                    // For kings at 3.0 and 6.0 with a B of 0.15, aligning with king sides gives
                    // the span 2.925 to 6.075. Aligning with the axes gives 3.0 to 6.0.
                    double half = alignment == BetweenOpeningsStudAlignmentType.AlignWithOpeningKingSides ? 1 : 0;
                    spans.Add(Tuple.Create(axes.Min(x => x.Item1 - x.Item2 * half), axes.Max(x => x.Item1 + x.Item2 * half)));
                    continue;
                }
                var curves = opening.OpeningInfo?.ProfileOfOpening?.AllCurves;
                if (curves == null || !curves.Any())
                {
                    continue;
                }
                var along = curves.SelectMany(x => new[] { Along(x.GetEndPoint(0)), Along(x.GetEndPoint(1)) }).ToList();
                spans.Add(Tuple.Create(along.Min(), along.Max()));
            }
            var joined = new List<Tuple<double, double>>();
            // Spans that overlap or touch are merged in start order, so (1,3), (2.5,5) and (7,8)
            // become (1,5) and (7,8).
            foreach (var span in spans.OrderBy(x => x.Item1))
            {
                if (joined.Any() && span.Item1 <= joined.Last().Item2 + Tolerance)
                {
                    joined[joined.Count - 1] = Tuple.Create(joined.Last().Item1, Math.Max(joined.Last().Item2, span.Item2));
                }
                else
                {
                    joined.Add(span);
                }
            }
            return joined;
        }

        private class DoubleEqualityComparer : IEqualityComparer<double>
        {
            public bool Equals(double x, double y) => Math.Abs(x - y) < 1e-4;

            /// <summary>
            /// The constant hash puts every value in one bucket, so Distinct compares each pair
            /// with the tolerant Equals. With a real hash, two values 1e-5 apart could land in
            /// different buckets and both be kept.
            /// </summary>
            public int GetHashCode(double obj) => 0;
        }
    }
}
