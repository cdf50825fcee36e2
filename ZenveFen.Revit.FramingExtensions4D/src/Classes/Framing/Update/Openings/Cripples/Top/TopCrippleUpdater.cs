using System;
using System.Collections.Generic;
using System.Linq;
using Autodesk.Revit.DB;
using ZenveFen.ElementUtils.StorageClasses;
using ZenveFen.GeometryAnalyzer.ValueObjects;
using ZenveFen.Revit.FramingExtensions4D.Classes.DataClasses;
using ZenveFen.Revit.FramingExtensions4D.Classes.DataClasses.Opening;
using ZenveFen.Revit.FramingExtensions4D.Classes.Framing.FramingServices;
using ZenveFen.Revit.FramingExtensions4D.Classes.Intersect;
using ZenveFen.Revit.FramingExtensions4D.Classes.Mark;
using ZenveFen.Revit.FramingExtensions4D.Classes.Profile;
using ZenveFen.Revit.FramingExtensions4D.Classes.Utils;
using ZenveFen.Revit.FramingExtensions4D.Frame;

namespace ZenveFen.Revit.FramingExtensions4D.Classes.Framing.Update.Openings.Cripples.Top
{
    /// <summary>
    /// Places the cripples above an opening's header: across the zone from the opening's left
    /// side, moved out past the trimmers (and kings), over the opening's width and back out on
    /// the right, at the places that the cripple settings give, or where the frame's studs stand
    /// when cripples are aligned with the studs. Each runs from the top of the header to the
    /// frame's top and is one beam of the cripple type.
    /// </summary>
    public class TopCrippleUpdater : CrippleUpdaterBase, ITopCrippleUpdater
    {
        private readonly FamilySymbol _crippleSymbol;
        private readonly CrippleStudManager _manager;
        private readonly string _openingUid;
        private readonly double _topOffset;
        private readonly bool _alignWithStuds;

        public TopCrippleUpdater(WallFramingManager frameManager, FrameOpening fOpening, IProfileIntersectionProvider intersectManager,
            FamilySymbol crippleSymbol, CrippleStudManager manager, string openingUid, double topOffset, bool alignWithStuds,
            List<VerticalFrameSegment> studSegments, List<VerticalFrameSegment> topCripplesForBottomCrippleAlign)
            : base(topCripplesForBottomCrippleAlign, studSegments, frameManager.FrameHost, frameManager.Frame, fOpening, intersectManager,
                frameManager.FrameHostLevel)
        {
            _crippleSymbol = crippleSymbol;
            _manager = manager;
            _openingUid = openingUid;
            _topOffset = topOffset;
            _alignWithStuds = alignWithStuds;
        }

        /// <summary>
        /// The cripples are the beams of the manager's one left segment (which runs up the
        /// opening's left side), one beam a cripple; their lines are also handed to the bottom
        /// cripples, which may align with them.
        /// </summary>
        public void CreateUpdateTopCripples(bool headerFrameExists)
        {
            if (_manager == null)
            {
                return;
            }
            var group = Trimmer.TrimmerUpdater.GetSideGroup(_manager, FrameSide.Left);
            if (!OpeningUpdater.IsTopCripplesAllowed(_fOpening, headerFrameExists) || _crippleSymbol == null)
            {
                Trimmer.TrimmerUpdater.RemoveSide(group, _doc);
                return;
            }

            var fv = _frame.CommonWallFrameInfo.FrameV;
            var leftSide = _fOpening.OpeningInfo.GetLeftCurveWithOpeningOffset(fv, _fOpening, false, false);
            _manager.OpeningLeftSideCurve = new ProfileCurve(leftSide);
            var leftOffset = TopCrippleSegmentsCalculator.GetTopCrippleInitialOffset(_fOpening, _frame, _doc, FrameSide.Left, out _);
            var rightOffset = TopCrippleSegmentsCalculator.GetTopCrippleInitialOffset(_fOpening, _frame, _doc, FrameSide.Right, out _);
            var length = leftOffset + _fOpening.OpeningInfo.Width + rightOffset;
            var calculator = new TopCrippleSegmentsCalculator(_fOpening, _frame, _intersectManager, _doc, _topOffset);

            List<Line> lines;
            if (_alignWithStuds && _verticalSegmenstForCripples != null && _verticalSegmenstForCripples.Any())
            {
                var zoneStart = leftSide.GetEndPoint(1) - fv.LeftToRight * leftOffset;
                lines = _verticalSegmenstForCripples
                    .Select(x => x?.ProfileCurve?.GetStartPoint())
                    .Where(x => x != null)
                    .Select(x => (x - zoneStart).DotProduct(fv.LeftToRight))
                    .Where(x => x > 1e-6 && x < length - 1e-6)
                    .OrderBy(x => x)
                    .Select(x => calculator.GetCrippleLine(zoneStart + fv.LeftToRight * x))
                    .Where(x => x != null)
                    .ToList();
            }
            else
            {
                lines = calculator.Calculate(_manager.GetCripplePlacementData(length, _frame, _doc, _fOpening))
                    .Select(x => x.ProfileCurve.GetLine()).ToList();
            }

            _manager.ClearNonFirstLeftSegments(_doc);
            var segment = Trimmer.TrimmerUpdater.SetSideSegment(group, leftSide, FrameSide.Left);
            AddRemoveCrippleFramingBeams(lines.Count, _fOpening, segment, _doc);
            for (var j = 0; j < lines.Count; j++)
            {
                PlaceCripple(segment, j, lines[j]);
                TopCripplesFroBottomCrippleAlign?.Add(new VerticalFrameSegment(lines[j], j, FrameSide.Left));
            }
        }

        private void PlaceCripple(VerticalFrameSegment segment, int index, Line line)
        {
            PlaceCrippleBeam(_frame, _frameHost, _frameHostLevel, segment, index, line, _crippleSymbol, _openingUid);
        }

        /// <summary>
        /// The segment's beam at the index put on the line (made where it is missing, when it is
        /// made handed with its framing beam to afterCreateBeam; left where it is locked, and then
        /// none is given back) and told to the opening overlay as a cripple of the stud type (a top
        /// cripple by default).
        /// </summary>
        public static FamilyInstance PlaceCrippleBeam(TotalFrame frame, FramingHost frameHost, Level level, VerticalFrameSegment segment, int index,
            Line line, FamilySymbol symbol, string openingUid, Action<FamilyInstance, FramingBeam> afterCreateBeam = null,
            StudType studType = StudType.TopCrippleStud)
        {
            var doc = frameHost.Document;
            var framingBeam = segment.ProfileCurve.FramingBeamsMngr.FramingBeams[index];
            var disallowJoins = frame.CommonWallFrameInfo.ToolsSettings.DissallowJoins ?? false;
            var beam = framingBeam.GetBeam(doc) as FamilyInstance;
            if (beam != null && beam.IsBeamLocked())
            {
                return null;
            }
            if (beam != null)
            {
                beam.AssignLocationCurve(line, symbol, segment.ProfileCurve.FramingBeamsMngr, disallowJoins);
            }
            else
            {
                beam = BeamCreator.CreateBeam(frame.GetCreateBeamData(), frameHost.UniqueId, doc, symbol, level, line, disallowJoins, false, openingUid);
                if (beam == null)
                {
                    return null;
                }
                segment.ProfileCurve.FramingBeamsMngr.FramingBeams[index] = new FramingBeam(beam, framingBeam, "");
                afterCreateBeam?.Invoke(beam, segment.ProfileCurve.FramingBeamsMngr.FramingBeams[index]);
            }
            beam.SetCenterAndOtherCommonParameters(frame.GetCreateBeamData(), false);
            OpeningUpdater.OverlayManagerSingelton?.Add(beam, studType, openingUid);
            return beam;
        }

        /// <summary>
        /// An updater of single top cripples (those at the sides of side cut-out openings), laid
        /// with the symbol given and kept in the manager's segments.
        /// </summary>
        public TopCrippleUpdater(FramingHost frameHost, TotalFrame frame, FrameOpening fOpening, IProfileIntersectionProvider intersectManager,
            Level level, FamilySymbol crippleSymbol, CrippleStudManager manager)
            : base(null, null, frameHost, frame, fOpening, intersectManager, level)
        {
            _crippleSymbol = crippleSymbol;
            _manager = manager;
            _openingUid = fOpening?.OpeningInfo?.OpeningUID;
        }

        public static TopCrippleUpdater GetTopCrippleUpdater(FramingHost frameHost, TotalFrame frame, FrameOpening fOpening,
            IProfileIntersectionProvider intersectManager, Level level, FamilySymbol crippleSymbol, SharedSegmentAndHeader header,
            CrippleStudManager manager)
        {
            return new TopCrippleUpdater(frameHost, frame, fOpening, intersectManager, level, crippleSymbol, manager);
        }

        /// <summary>Where a cripple runs up from a point on the opening's top, over the header's beams (or the top offset given).</summary>
        public TopCrippleInsertLineProvider GetLineProvider(string openingUid, double topOffset)
        {
            return new TopCrippleInsertLineProvider(new TopCrippleSegmentsCalculator(_fOpening, _frame, _intersectManager, _doc, topOffset));
        }

        public FamilyInstance CreateUpdateTopCrippleBeam(VerticalFrameSegment segment, int index, ref Line insertLine, string openingUid,
            Action<FamilyInstance, FramingBeam> afterCreateBeam)
        {
            return PlaceCrippleBeam(_frame, _frameHost, _frameHostLevel, segment, index, insertLine, _crippleSymbol, openingUid, afterCreateBeam);
        }

        /// <summary>
        /// Where a cripple that rises from the point starts on the opening's header frame: the
        /// nearest point of the frame straight below or above it, kept as the beam's start join.
        /// Nothing (null) when the opening has no header frame or the frame lies not across it.
        /// </summary>
        public static PointAndElement GetStartIntersectionWithHeaderFrameIfNeeded(Document doc, FrameOpening fOpening, XYZ studAttachPoint,
            FrameVectorBase fv, FramingBeam framingBeam, SharedSegmentAndHeader header, string openingUid, TotalFrame frame)
        {
            var start = fOpening?.HeaderFrame?.GetIntersection(fOpening, fv, doc, studAttachPoint, false, frame);
            if (start != null && framingBeam != null)
            {
                framingBeam.JoinstoOnStart = start;
            }
            return start;
        }
    }
}
