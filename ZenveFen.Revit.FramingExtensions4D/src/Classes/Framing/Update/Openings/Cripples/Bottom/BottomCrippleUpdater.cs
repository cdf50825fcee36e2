using System;
using System.Collections.Generic;
using System.Linq;
using Autodesk.Revit.DB;
using ZenveFen.ElementUtils.StorageClasses;
using ZenveFen.Revit.FramingExtensions4D.Classes.DataClasses;
using ZenveFen.Revit.FramingExtensions4D.Classes.DataClasses.Opening;
using ZenveFen.Revit.FramingExtensions4D.Classes.DataClasses.Opening.Cripple;
using ZenveFen.Revit.FramingExtensions4D.Classes.Framing.FramingServices;
using ZenveFen.Revit.FramingExtensions4D.Classes.Intersect;
using ZenveFen.Revit.FramingExtensions4D.Classes.Joins.CustomFramingJoins.Model;
using ZenveFen.Revit.FramingExtensions4D.Classes.Mark;
using ZenveFen.Revit.FramingExtensions4D.Classes.Profile;
using ZenveFen.Revit.FramingExtensions4D.Classes.Utils;
using ZenveFen.Revit.FramingExtensions4D.Frame;

namespace ZenveFen.Revit.FramingExtensions4D.Classes.Framing.Update.Openings.Cripples.Bottom
{
    /// <summary>
    /// Places the cripples under an opening's sill: from the frame's bottom up to the underside of
    /// the sill, across the sill's span (the opening's width and the trimmers that the sill runs
    /// over), under the top cripples where they are to align with them, else where the studs stand
    /// when cripples align with studs, else at the places the cripple settings give. They are the
    /// beams of the manager's one left segment, of the first type of the bottom cripple block.
    /// </summary>
    public class BottomCrippleUpdater : CrippleUpdaterBase, IBottomCrippleUpdater
    {
        private readonly CrippleStudManager _manager;
        private readonly string _openingUid;
        private readonly double _bottomOffset;
        private readonly bool _alignWithStuds;
        private readonly CustomConnectionBase _block;
        private readonly FamilySymbol _crippleSymbol;

        public BottomCrippleUpdater(WallFramingManager frameManager, FrameOpening fOpening, IProfileIntersectionProvider intersectManager,
            CrippleStudManager manager, string openingUid, double bottomOffset, bool alignWithStuds, List<VerticalFrameSegment> studSegments,
            CustomConnectionBase block, List<VerticalFrameSegment> topCripples)
            : base(topCripples, studSegments, frameManager.FrameHost, frameManager.Frame, fOpening, intersectManager, frameManager.FrameHostLevel)
        {
            _manager = manager;
            _openingUid = openingUid;
            _bottomOffset = bottomOffset;
            _alignWithStuds = alignWithStuds;
            _block = block;
        }

        /// <summary>
        /// An updater of single bottom cripples (those at the sides of side cut-out openings), laid
        /// with the symbol given.
        /// </summary>
        public BottomCrippleUpdater(FramingHost frameHost, TotalFrame frame, FrameOpening fOpening, IProfileIntersectionProvider intersectManager,
            Level level, FamilySymbol crippleSymbol)
            : base(null, null, frameHost, frame, fOpening, intersectManager, level)
        {
            _crippleSymbol = crippleSymbol;
            _openingUid = fOpening?.OpeningInfo?.OpeningUID;
        }

        public static BottomCrippleUpdater GetBottomCrippleUpdater(FramingHost frameHost, TotalFrame frame, FrameOpening fOpening,
            IProfileIntersectionProvider intersectManager, Level level, FamilySymbol crippleSymbol)
        {
            return new BottomCrippleUpdater(frameHost, frame, fOpening, intersectManager, level, crippleSymbol);
        }

        /// <summary>
        /// The line of a single bottom cripple under the point on the opening's bottom: from the
        /// frame's profile below up to the underside of the sill's beams (the bottom offset under
        /// the opening where there are none); the end point moved to its top. It meets nothing at an
        /// angle and is not extended. No line where the frame leaves no length below.
        /// </summary>
        public Line GetBottomCrippleInsertLine(VerticalFrameSegment segment, SharedSegmentAndSill sill, string openingUid, XYZ bottomToTop,
            double bottomOffset, int index, XYZ pointOnOpeningBottom, ref double angle, ref XYZ endPoint, ref double extensionOnEnd,
            out PointAndElement pointAndElement)
        {
            pointAndElement = null;
            angle = 0;
            extensionOnEnd = 0;
            var line = GetCrippleLine(pointOnOpeningBottom, _frame.CommonWallFrameInfo.FrameV, bottomOffset);
            if (line != null)
            {
                endPoint = line.GetEndPoint(1);
            }
            return line;
        }

        public FamilyInstance CreateUpdateBottomCrippleBeam(CrippleStudManager manager, VerticalFrameSegment segment, SharedSegmentAndSill sill,
            XYZ leftToRight, string openingUid, int index, Line insertLine, double angle, double extensionOnEnd,
            Action<FamilyInstance, FramingBeam> afterCreateBeam)
        {
            return Top.TopCrippleUpdater.PlaceCrippleBeam(_frame, _frameHost, _frameHostLevel, segment, index, insertLine, _crippleSymbol, openingUid,
                afterCreateBeam, StudType.BottomCripleStud);
        }

        public void CreateUpdateBottomCrippleStuds(bool headerFrameExists)
        {
            if (_manager == null)
            {
                return;
            }
            var fv = _frame.CommonWallFrameInfo.FrameV;
            var leftSide = _fOpening.OpeningInfo.GetLeftCurveWithOpeningOffset(fv, _fOpening, false, false);
            _manager.OpeningLeftSideCurve = new ProfileCurve(leftSide);
            var leftOffset = Joins.HeaderStartEndDataSetter.GetSideOffsetForSillLeft(_fOpening, _doc, _frame).FinalOffset;
            var rightOffset = Joins.HeaderStartEndDataSetter.GetSideOffsetForSillRight(_fOpening, _doc, _frame).FinalOffset;
            var sillStart = leftSide.GetEndPoint(0) - fv.LeftToRight * leftOffset;
            var sillLine = Line.CreateBound(sillStart, sillStart + fv.LeftToRight * (leftOffset + _fOpening.OpeningInfo.Width + rightOffset));

            var alignTo = _manager.AlignBottomCripplesWithTopCripples && TopCripplesFroBottomCrippleAlign?.Any() == true
                ? TopCripplesFroBottomCrippleAlign
                : _alignWithStuds ? _verticalSegmenstForCripples : null;
            if (alignTo != null && alignTo.Any())
            {
                PlaceCripples(sillLine, alignTo
                    .Select(x => x?.ProfileCurve?.GetStartPoint()).Where(x => x != null)
                    .Select(x => (x - sillStart).DotProduct(fv.LeftToRight))
                    .Where(x => x > 1e-6 && x < sillLine.Length - 1e-6).OrderBy(x => x).ToList());
                return;
            }
            CreateUpdateBottomCrippleBySide(_manager.GetCripplePlacementData(sillLine.Length, _frame, _doc, _fOpening, true, true), sillLine);
        }

        /// <summary>Cripples under the sill line at the places of the placement data, measured from the line's start.</summary>
        public void CreateUpdateBottomCrippleBySide(CripplePlacementData placementData, Line sillLine, bool updatingJoinedOpening = false)
        {
            var count = placementData?.NeededCount ?? 0;
            PlaceCripples(sillLine, Enumerable.Range(0, count).Select(i => placementData.StartOffset + i * placementData.Spacing).ToList());
        }

        private void PlaceCripples(Line sillLine, List<double> distancesAlongSill)
        {
            var group = Trimmer.TrimmerUpdater.GetSideGroup(_manager, FrameSide.Left);
            var symbol = _block?.Definition?.GetFirstSymbol(_doc, _frame.GetCurrentLayerWidth());
            if (sillLine == null || symbol == null)
            {
                Trimmer.TrimmerUpdater.RemoveSide(group, _doc);
                return;
            }
            var fv = _frame.CommonWallFrameInfo.FrameV;
            var lines = distancesAlongSill
                .Select(d => GetCrippleLine(sillLine.GetEndPoint(0) + sillLine.Direction * d, fv, _bottomOffset))
                .Where(x => x != null).ToList();

            _manager.ClearNonFirstLeftSegments(_doc);
            var segment = Trimmer.TrimmerUpdater.SetSideSegment(group, _manager.OpeningLeftSideCurve?.GetLine() ?? sillLine, FrameSide.Left);
            AddRemoveCrippleFramingBeams(lines.Count, _fOpening, segment, _doc);
            var disallowJoins = _frame.CommonWallFrameInfo.ToolsSettings.DissallowJoins ?? false;
            for (var j = 0; j < lines.Count; j++)
            {
                var framingBeam = segment.ProfileCurve.FramingBeamsMngr.FramingBeams[j];
                var beam = framingBeam.GetBeam(_doc) as FamilyInstance;
                if (beam != null && beam.IsBeamLocked())
                {
                    continue;
                }
                if (beam != null)
                {
                    beam.AssignLocationCurve(lines[j], symbol, segment.ProfileCurve.FramingBeamsMngr, disallowJoins);
                }
                else
                {
                    beam = BeamCreator.CreateBeam(_frame.GetCreateBeamData(), _frameHost.UniqueId, _doc, symbol, _frameHostLevel, lines[j],
                        disallowJoins, false, _openingUid);
                    if (beam == null)
                    {
                        continue;
                    }
                    segment.ProfileCurve.FramingBeamsMngr.FramingBeams[j] = new FramingBeam(beam, framingBeam, "");
                }
                beam.SetCenterAndOtherCommonParameters(_frame.GetCreateBeamData(), false);
                OpeningUpdater.OverlayManagerSingelton?.Add(beam, StudType.BottomCripleStud, _openingUid);
            }
        }

        /// <summary>
        /// From where the frame's profile is met below the point up to the underside of the sill's
        /// beams (the bottom offset under the opening where there are none); null without length.
        /// </summary>
        private Line GetCrippleLine(XYZ pointOnOpeningBottom, GeometryAnalyzer.ValueObjects.FrameVectorBase fv, double bottomOffset)
        {
            var heights = (_fOpening.GetSillBeams(_doc) ?? new List<FamilyInstance>())
                .Select(x => x?.get_BoundingBox(null)).Where(x => x != null)
                .SelectMany(box => new[] { box.Min, box.Max })
                .Select(corner => (corner - pointOnOpeningBottom).DotProduct(fv.BottomToTop)).ToList();
            var top = pointOnOpeningBottom + fv.BottomToTop * (heights.Any() ? heights.Min() : -bottomOffset);
            _intersectManager.ProvideIntersection(_doc, top, fv.BottomToTop, out XYZ bottom, out XYZ _);
            if (bottom == null || (top - bottom).DotProduct(fv.BottomToTop) <= 1e-6)
            {
                return null;
            }
            return Line.CreateBound(bottom, top);
        }
    }
}
