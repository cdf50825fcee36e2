using System.Collections.Generic;
using System.Linq;
using Autodesk.Revit.DB;
using ZenveFen.Revit.FramingExtensions4D.Classes.DataClasses;
using ZenveFen.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig;
using ZenveFen.Revit.FramingExtensions4D.Classes.DataClasses.Opening;
using ZenveFen.Revit.FramingExtensions4D.Classes.DataClasses.Opening.Trimmer;
using ZenveFen.Revit.FramingExtensions4D.Classes.Framing.CustomJoins;
using ZenveFen.Revit.FramingExtensions4D.Classes.Framing.FramingServices;
using ZenveFen.Revit.FramingExtensions4D.Classes.Intersect;
using ZenveFen.Revit.FramingExtensions4D.Classes.Joins.CustomFramingJoins.Model;
using ZenveFen.Revit.FramingExtensions4D.Classes.Mark;
using ZenveFen.Revit.FramingExtensions4D.Classes.Profile;
using ZenveFen.Revit.FramingExtensions4D.Classes.Utils;
using ZenveFen.Revit.FramingExtensions4D.Frame;
using ZenveFen.Revit.FramingExtensions4D.Frame.FrameElements.Opening;

namespace ZenveFen.Revit.FramingExtensions4D.Classes.Framing.Update.Openings.Trimmer
{
    /// <summary>
    /// Places an opening's trimmers: on each valid side that the trimmer type counts members for,
    /// a vertical segment at the side of the opening running as the trimmer type says (from the
    /// bottom of the frame, or the sill, up to the header, the sill or the top of the frame), and
    /// on it the members of the side's custom trimmer block, laid from the opening outwards.
    /// Under a sloped header, and over a sloped sill, the members end on the slope.
    /// </summary>
    public class TrimmerUpdater
    {
        private readonly WallFramingManager _frameManager;
        private readonly FramingHost _frameHost;
        private readonly TotalFrame _frame;
        private readonly Level _level;
        private readonly IProfileIntersectionProvider _intersectManager;
        private readonly Document _doc;
        private SlopedHeaderSillData _slopedData;

        public TrimmerUpdater(WallFramingManager frameManager, FramingHost frameHost, TotalFrame frame, Level level,
            IProfileIntersectionProvider intersectManager)
        {
            _frameManager = frameManager;
            _frameHost = frameHost;
            _frame = frame;
            _level = level;
            _intersectManager = intersectManager;
            _doc = frameHost.Document;
        }

        public void SetSlopedData(SlopedHeaderSillData slopedData)
        {
            _slopedData = slopedData;
        }

        public void CreateUpdateTrimmerStuds(FrameOpening fOpening)
        {
            var fv = _frame.CommonWallFrameInfo.FrameV;
            var manager = fOpening.TrimmerStudsManager ?? (fOpening.TrimmerStudsManager = new MainTrimmerStudManager());
            TrimmerVM.UpdateTrimmerManager(manager, fOpening.OpeningSettings.CustomTrimmerType, _doc, _frame, manager.IsPreassembled);
            manager.AttachedToOpeningUid = fOpening.OpeningInfo.OpeningUID;

            var header = new SharedSegmentAndHeader(fOpening, _doc, _frame);
            var sill = new SharedSegmentAndSill(fOpening, _doc, fv, _frame.GetCurrentLayerWidth());
            SetSlopedData(SlopedHeaderSillData.GetSlopedData(header, sill, fv));

            foreach (var side in new[] { FrameSide.Left, FrameSide.Right })
            {
                var group = GetSideGroup(manager, side);

                var isSideValid = side == FrameSide.Left
                    ? fOpening.OpeningInfo.IsOpeningLeftSideValid()
                    : fOpening.OpeningInfo.IsOpeningRightSideValid();
                var line = isSideValid && manager.HasCount(side) ? GetTrimmerLine(fOpening, side, manager.TrimmersType) : null;
                if (line == null)
                {
                    RemoveSide(group, _doc);
                    continue;
                }

                var segment = SetSideSegment(group, line, side);

                var pushVector = side == FrameSide.Left ? fv.LeftToRight.Negate() : fv.LeftToRight;
                var customType = side == FrameSide.Left
                    ? manager.CustomTrimmerType.CustomTypeLeft
                    : manager.CustomTrimmerType.CustomTypeRight;
                CreateUpdateTrimmerBySide(customType, manager, segment, header, sill, pushVector, 0,
                    fOpening.OpeningInfo.OpeningUID, fOpening.OpeningInfo.OffsetInfo);
            }
        }

        /// <summary>The manager's group of members on the side, made empty where missing.</summary>
        public static VerticalFrameSegmentGroup GetSideGroup(TrimmerStudManager manager, FrameSide side)
        {
            var group = side == FrameSide.Left
                ? manager.LeftStuds ?? (manager.LeftStuds = new VerticalFrameSegmentGroup(FrameSide.Left, 0))
                : manager.RightStuds ?? (manager.RightStuds = new VerticalFrameSegmentGroup(FrameSide.Right, 0));
            group.Segments = group.Segments ?? new List<VerticalFrameSegment>();
            return group;
        }

        /// <summary>The group's segment, made or moved onto the line; its beams stay with it.</summary>
        public static VerticalFrameSegment SetSideSegment(VerticalFrameSegmentGroup group, Line line, FrameSide side)
        {
            var segment = group.Segments.FirstOrDefault();
            if (segment == null)
            {
                segment = new VerticalFrameSegment(line, 0, side);
                group.Segments.Add(segment);
                return segment;
            }
            segment.ProfileCurve = segment.ProfileCurve ?? new ProfileCurve();
            segment.ProfileCurve.SetCurve(line);
            segment.Side = side;
            return segment;
        }

        /// <summary>Deletes the members of the group and forgets its segments.</summary>
        public static void RemoveSide(VerticalFrameSegmentGroup group, Document doc)
        {
            group.Segments.ForEach(x => x?.RemoveAllBeams(doc));
            group.Segments.Clear();
        }

        /// <summary>
        /// Lays the block's members on the segment, the first one against the segment's line and
        /// each next one further along pushVector; the whole block moves by offset along it.
        /// </summary>
        public void CreateUpdateTrimmerBySide(CustomConnectionBase customType, SingleTrimmerStudManager trimmerManager,
            VerticalFrameSegment segment, SharedSegmentAndHeader openingHeader, SharedSegmentAndSill openingSill,
            XYZ pushVector, double offset, string openingUid, OpeningOffsets offsets)
        {
            PlaceBlock(customType, segment, pushVector, offset, openingUid, StudType.TrimmerStud);
        }

        /// <summary>
        /// Brings the segment's beams to the block: one for each analysed item, on the segment's
        /// line moved by the item's place in the block (and cut to a sloped header or sill),
        /// created or moved; beams past the items are deleted.
        /// </summary>
        public void PlaceBlock(CustomConnectionBase block, VerticalFrameSegment segment, XYZ pushVector, double offset,
            string openingUid, StudType studType)
        {
            var segmentLine = segment?.ProfileCurve?.GetLine();
            if (segmentLine == null || block == null)
            {
                return;
            }
            var fv = _frame.CommonWallFrameInfo.FrameV;
            var insertPoint = segmentLine.GetEndPoint(0) + pushVector * offset;
            var items = new CustomJoinAnalyzer(block, _frame.GetCurrentLayerWidth(), _doc).AnalyzeEnd(insertPoint, pushVector, fv.Normal)
                        ?? new List<CustomJoinItemAnalyzed>();
            UtilsWallPlus.RemoveAddSegmentFramingBeams(segment.ProfileCurve, items.Count, _doc);
            var disallowJoins = _frame.CommonWallFrameInfo.ToolsSettings.DissallowJoins ?? false;
            var endsOnHeader = _slopedData?.IsHeaderSloped == true && IsOn(_slopedData.HeaderLine, segmentLine.GetEndPoint(1), fv.BottomToTop);
            var startsOnSill = _slopedData?.IsSillSloped == true && IsOn(_slopedData.SillLine, segmentLine.GetEndPoint(0), fv.BottomToTop);

            for (var index = 0; index < items.Count; index++)
            {
                var item = items[index];
                var framingBeam = segment.ProfileCurve.FramingBeamsMngr.FramingBeams[index];
                var move = Transform.CreateTranslation(item.TranslationFromZeroXAxis + item.TranslationFromXAxisToYAxis + pushVector * offset);
                var line = EndOnSlopes(segmentLine.CreateTransformed(move) as Line, fv.BottomToTop, endsOnHeader, startsOnSill);
                var symbol = item.Symbol?.Symbol;
                if (line == null || symbol == null)
                {
                    framingBeam.RemoveAll(_doc);
                    continue;
                }

                var beam = framingBeam.GetBeam(_doc) as FamilyInstance;
                if (beam != null && beam.IsBeamLocked())
                {
                    continue;
                }
                if (beam != null)
                {
                    beam.AssignLocationCurve(line, symbol, segment.ProfileCurve.FramingBeamsMngr, disallowJoins);
                }
                else
                {
                    beam = BeamCreator.CreateBeam(_frame.GetCreateBeamData(), _frameHost.UniqueId, _doc, symbol, _level, line,
                        disallowJoins, false, openingUid);
                    if (beam == null)
                    {
                        continue;
                    }
                    framingBeam = new FramingBeam(beam, "");
                    segment.ProfileCurve.FramingBeamsMngr.FramingBeams[index] = framingBeam;
                }

                beam.SetCenterAndOtherCommonParameters(_frame.GetCreateBeamData(), false);
                BeamRotator.RotateStud(_frameManager, beam, framingBeam, item.Item.JoinItemDefinition);
                VerticalFrameSegment.SetSideParameterToBeam(beam, segment.Side);
                OpeningUpdater.OverlayManagerSingelton?.Add(beam, studType, openingUid);
            }
        }

        /// <summary>
        /// The trimmer's line on the side of the opening, bottom to top: from the bottom of the
        /// frame (where the profile is met below the opening) or from the underside of the sill,
        /// up to the header, the sill, the top support header or the top of the frame; null when
        /// the side can't reach the profile.
        /// </summary>
        public Line GetTrimmerLine(FrameOpening fOpening, FrameSide side, TrimmerType trimmerType)
        {
            var fv = _frame.CommonWallFrameInfo.FrameV;
            var edge = side == FrameSide.Left
                ? fOpening.OpeningInfo.GetLeftCurveWithOpeningOffset(fv, fOpening, true, true)
                : fOpening.OpeningInfo.GetRightCurveWithOpeningOffset(fv, fOpening, true, true);
            if (edge == null)
            {
                return null;
            }
            var openingBottom = edge.GetEndPoint(0);
            var openingTop = edge.GetEndPoint(1);
            _intersectManager.ProvideIntersection(_doc, openingBottom, fv.BottomToTop, out XYZ frameBottom, out XYZ frameTop);

            XYZ start;
            XYZ end;
            switch (trimmerType)
            {
                case TrimmerType.BottomFrameToTopFrame:
                    start = frameBottom;
                    end = frameTop;
                    break;
                case TrimmerType.BottomFrameToSill:
                    start = frameBottom;
                    end = OnBeamsExtent(openingBottom, fOpening.OpeningSill?.GetAllBeams(_doc, false), fv.BottomToTop, false);
                    break;
                case TrimmerType.SillToHeader:
                case TrimmerType.SplittedSillToHeader:
                case TrimmerType.SillToSplittedHeader:
                case TrimmerType.SplittedSillToSplittedHeader:
                    start = openingBottom;
                    end = openingTop;
                    break;
                case TrimmerType.SillToTopFrame:
                    start = openingBottom;
                    end = frameTop;
                    break;
                case TrimmerType.HeaderToTopFrame:
                    start = OnBeamsExtent(openingTop, fOpening.OpeningHeader?.GetAllBeams(_doc, false), fv.BottomToTop, true);
                    end = frameTop;
                    break;
                case TrimmerType.BottomFrameToTopSupportHeader:
                    start = frameBottom;
                    end = OnBeamsExtent(openingTop, fOpening.OpeningHeader?.GetAllBeams(_doc, false), fv.BottomToTop, true);
                    break;
                default:
                    start = frameBottom;
                    end = openingTop;
                    break;
            }

            if (start == null || end == null || (end - start).DotProduct(fv.BottomToTop) <= 1e-6)
            {
                return null;
            }
            return Line.CreateBound(start, end);
        }

        /// <summary>
        /// The point moved along bottom-to-top to the top (or the bottom) of the beams' extent;
        /// the point itself when there are no beams or they lie the other way.
        /// </summary>
        private static XYZ OnBeamsExtent(XYZ point, List<FamilyInstance> beams, XYZ bottomToTop, bool top)
        {
            var heights = (beams ?? new List<FamilyInstance>())
                .Select(x => x?.get_BoundingBox(null)).Where(x => x != null)
                .SelectMany(box => new[] { box.Min, box.Max })
                .Select(corner => (corner - point).DotProduct(bottomToTop)).ToList();
            if (!heights.Any())
            {
                return point;
            }
            var height = top ? heights.Max() : heights.Min();
            return (top ? height > 0 : height < 0) ? point + bottomToTop * height : point;
        }

        /// <summary>True when the point lies on the sloped line (within 0.01 along bottom-to-top).</summary>
        private static bool IsOn(Line slopedLine, XYZ point, XYZ bottomToTop)
        {
            var onLine = SlopedHeaderSillData.GetPointOnSlopedLine(slopedLine, point, bottomToTop);
            return onLine != null && onLine.DistanceTo(point) <= 0.01;
        }

        /// <summary>
        /// A member of a segment that ends on a sloped header ends on the header over its own
        /// place; one of a segment that starts on a sloped sill starts on the sill.
        /// </summary>
        private Line EndOnSlopes(Line line, XYZ bottomToTop, bool endsOnHeader, bool startsOnSill)
        {
            if (line == null)
            {
                return null;
            }
            var start = line.GetEndPoint(0);
            var end = line.GetEndPoint(1);
            if (endsOnHeader)
            {
                end = SlopedHeaderSillData.GetPointOnSlopedLine(_slopedData.HeaderLine, end, bottomToTop) ?? end;
            }
            if (startsOnSill)
            {
                start = SlopedHeaderSillData.GetPointOnSlopedLine(_slopedData.SillLine, start, bottomToTop) ?? start;
            }
            return (end - start).DotProduct(bottomToTop) > 1e-6 ? Line.CreateBound(start, end) : null;
        }
    }
}
