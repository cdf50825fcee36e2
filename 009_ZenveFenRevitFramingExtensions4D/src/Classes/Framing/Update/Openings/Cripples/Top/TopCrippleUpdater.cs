using System.Collections.Generic;
using System.Linq;
using Autodesk.Revit.DB;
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
    /// frame's top and carries one beam of the cripple type.
    /// </summary>
    public class TopCrippleUpdater : ITopCrippleUpdater
    {
        private readonly WallFramingManager _frameManager;
        private readonly FrameOpening _fOpening;
        private readonly IProfileIntersectionProvider _intersectManager;
        private readonly FamilySymbol _crippleSymbol;
        private readonly CrippleStudManager _manager;
        private readonly string _openingUid;
        private readonly double _topOffset;
        private readonly bool _alignWithStuds;
        private readonly List<VerticalFrameSegment> _studSegments;

        public TopCrippleUpdater(WallFramingManager frameManager, FrameOpening fOpening, IProfileIntersectionProvider intersectManager,
            FamilySymbol crippleSymbol, CrippleStudManager manager, string openingUid, double topOffset, bool alignWithStuds,
            List<VerticalFrameSegment> studSegments)
        {
            _frameManager = frameManager;
            _fOpening = fOpening;
            _intersectManager = intersectManager;
            _crippleSymbol = crippleSymbol;
            _manager = manager;
            _openingUid = openingUid;
            _topOffset = topOffset;
            _alignWithStuds = alignWithStuds;
            _studSegments = studSegments;
        }

        private TotalFrame Frame => _frameManager.Frame;

        private Document Doc => _frameManager.FrameHost.Document;

        public void CreateUpdateTopCripples(bool headerFrameExists)
        {
            if (_manager == null)
            {
                return;
            }
            var group = Trimmer.TrimmerUpdater.GetSideGroup(_manager, FrameSide.Left);
            if (!OpeningUpdater.IsTopCripplesAllowed(_fOpening, headerFrameExists) || _crippleSymbol == null)
            {
                Trimmer.TrimmerUpdater.RemoveSide(group, Doc);
                return;
            }

            var fv = Frame.CommonWallFrameInfo.FrameV;
            var leftSide = _fOpening.OpeningInfo.GetLeftCurveWithOpeningOffset(fv, _fOpening, false, false);
            _manager.OpeningLeftSideCurve = new ProfileCurve(leftSide);
            var leftOffset = TopCrippleSegmentsCalculator.GetTopCrippleInitialOffset(_fOpening, Frame, Doc, FrameSide.Left, out _);
            var rightOffset = TopCrippleSegmentsCalculator.GetTopCrippleInitialOffset(_fOpening, Frame, Doc, FrameSide.Right, out _);
            var length = leftOffset + _fOpening.OpeningInfo.Width + rightOffset;
            var calculator = new TopCrippleSegmentsCalculator(_fOpening, Frame, _intersectManager, Doc, _topOffset);

            List<VerticalFrameSegment> cripples;
            if (_alignWithStuds && _studSegments != null && _studSegments.Any())
            {
                var zoneStart = leftSide.GetEndPoint(1) - fv.LeftToRight * leftOffset;
                cripples = _studSegments
                    .Select(x => x?.ProfileCurve?.GetStartPoint())
                    .Where(x => x != null)
                    .Select(x => (x - zoneStart).DotProduct(fv.LeftToRight))
                    .Where(x => x > 1e-6 && x < length - 1e-6)
                    .OrderBy(x => x)
                    .Select(x => calculator.GetCrippleLine(zoneStart + fv.LeftToRight * x))
                    .Where(x => x != null)
                    .Select((x, i) => new VerticalFrameSegment(x, i, FrameSide.Left))
                    .ToList();
            }
            else
            {
                cripples = calculator.Calculate(_manager.GetCripplePlacementData(length, Frame, Doc, _fOpening));
            }

            while (group.Segments.Count > cripples.Count)
            {
                group.Segments.Last()?.RemoveAllBeams(Doc);
                group.Segments.RemoveAt(group.Segments.Count - 1);
            }
            for (var i = 0; i < cripples.Count; i++)
            {
                var segment = i < group.Segments.Count ? cripples[i].CloneWithUID(group.Segments[i]) : cripples[i];
                if (i < group.Segments.Count)
                {
                    group.Segments[i] = segment;
                }
                else
                {
                    group.Segments.Add(segment);
                }
                PlaceCripple(segment);
            }
        }

        private void PlaceCripple(VerticalFrameSegment segment)
        {
            var line = segment.ProfileCurve.GetLine();
            segment.RemoveAddSegmentFramingBeams(1, Doc);
            var framingBeam = segment.ProfileCurve.FramingBeamsMngr.FramingBeams[0];
            var disallowJoins = Frame.CommonWallFrameInfo.ToolsSettings.DissallowJoins ?? false;
            var beam = framingBeam.GetBeam(Doc) as FamilyInstance;
            if (beam != null && beam.IsBeamLocked())
            {
                return;
            }
            if (beam != null)
            {
                beam.AssignLocationCurve(line, _crippleSymbol, segment.ProfileCurve.FramingBeamsMngr, disallowJoins);
            }
            else
            {
                beam = BeamCreator.CreateBeam(Frame.GetCreateBeamData(), _frameManager.FrameHost.UniqueId, Doc, _crippleSymbol,
                    _frameManager.FrameHostLevel, line, disallowJoins, false, _openingUid);
                if (beam == null)
                {
                    return;
                }
                segment.ProfileCurve.FramingBeamsMngr.FramingBeams[0] = new FramingBeam(beam, framingBeam, "");
            }
            beam.SetCenterAndOtherCommonParameters(Frame.GetCreateBeamData(), false);
            OpeningUpdater.OverlayManagerSingelton?.Add(beam, StudType.TopCrippleStud, _openingUid);
        }
    }
}
