/*
 * Computes the left and right vertical end segments of a wall framing from the framing manager's
 * host profile, datum plane and frame vectors. For a wall host it starts from the wall core's
 * start and end points. It shifts them inward by a per-side offset, casts vertical lines through
 * them and intersects those lines with the profile, retrying from the wall's own endpoints when a
 * line gets fewer than two hits. For any other host it uses the profile's side curves, or the
 * outermost profile point, as the line to intersect. The sorted hits set each segment's extent and
 * its top and bottom segment UIDs; join types and connection configs are then assigned. Reversed
 * F-split joins are flipped as the last step.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using ZenveFen.Geometry;
using ZenveFen.Revit.FramingExtensions4D.Classes.DataClasses;
using ZenveFen.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig;
using ZenveFen.Revit.FramingExtensions4D.Classes.Framing.FrameEnds.Parts;
using ZenveFen.Revit.FramingExtensions4D.Classes.Utils;
using ZenveFen.Revit.FramingExtensions4D.FramingJoins.JoinTypes;
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.Structure;
using System.Windows;
using ZenveFen.Revit.FramingExtensions4D.Classes.Profile;
using ZenveFen.Revit.FramingExtensions4D.Classes.Intersect;
using ZenveFen.Revit.FramingExtensions4D.Classes.Framing.FramingServices;
using ZenveFen.Geometry.Comparers;
using ZenveFen.Revit.FramingExtensions4D.Classes.Framing.Studs.Calculator;
using ZenveFen.Revit.FramingExtensions4D.Frame;
using ZenveFen.ElementUtils;

namespace ZenveFen.Revit.FramingExtensions4D.Classes.Framing.FrameEnds
{
    /// <summary>
    /// Builds end segments from the state of a single WallFramingManager; it does not cache
    /// results, so each call recomputes from the manager's current profile.
    /// </summary>
    public class FrameEndsCalculator
    {
        /// <summary>
        /// Supplies the host, profile, datum plane, frame vectors and stud symbols that every
        /// calculation reads.
        /// </summary>
        private readonly WallFramingManager _frameManager;

        public FrameEndsCalculator(WallFramingManager frameManager)
        {
            _frameManager = frameManager;
        }

        /// <summary>
        /// The offset is half the vertical stud's B value, so the end stud's centre line sits half
        /// a stud in from the edge; for example, B = 0.3 gives 0.15. A short update builds the
        /// top/bottom helper from the stored frame alone, while a full update builds it through the
        /// frame manager.
        /// </summary>
        public List<EndFrameSegment> GetFrameHostSideSegments(bool isShortUpdate = false)
        {
            if (isShortUpdate)
            {
                return GetFrameHostSideSegments(_frameManager.FramingSymbols.VerticalStudSymbol.B / 2,
                    ConnectsToTopBottomProfileHelper.GetFromFrame(_frameManager.Frame),
                    _frameManager.FramingSymbols.VerticalStudSymbol.Symbol,
                    _frameManager.Frame.GetDefaultFrameInfo().DefaultWallFrame);
            }
            else
            {
                return GetFrameHostSideSegments(_frameManager.FramingSymbols.VerticalStudSymbol.B / 2,
                ConnectsToTopBottomProfileHelper.GetFromNeededFrameManager(_frameManager),
                _frameManager.FramingSymbols.VerticalStudSymbol.Symbol,
                _frameManager.Frame.GetDefaultFrameInfo().DefaultWallFrame);
            }
        }

        /// <summary>
        /// Returns exactly two segments, left first and then right; the wall branch and the
        /// non-wall branch each add both.
        /// </summary>
        public List<EndFrameSegment> GetFrameHostSideSegments(double offset, ConnectsToTopBottomProfileHelper helper,
            FamilySymbol framingSymbol, DefaultWallFrameInfo defaultFrameInfo)
        {

            // Intersection points are sorted along this bottom-to-top vector, so the first point
            // is the lowest and the last is the highest.
            var beamDir = _frameManager.FramesVectors.BottomToTop;
            var lst = new List<EndFrameSegment>();
            EndFrameSegment fsLeft;
            EndFrameSegment fsRight;


            // An empty side-curve list means the profile has no vertical edge on that side; such
            // ends become triangle ends near the end of the method.
            var leftSideCurves = _frameManager.FrameHostProfileCurveModel.LeftSideCurves;
            var rightSideCurves = _frameManager.FrameHostProfileCurveModel.RightSideCurves;

            var doc = _frameManager.FrameHost.Document;

            if (_frameManager.FrameHost.DirectFrameHost is Wall)
            {
                // Core start and end points come from the parent wall together with join
                // information for each core end.
                var coreStartEnd = WallCoreConnectionUtilities.GetWallCoreStartEndPoint(_frameManager.FrameHost.ParentHost as Wall,
                        _frameManager.FrameHostProfile, _frameManager.Frame, framingSymbol.GetB(), .1, false, true);

                var totalFrameBoundary = _frameManager.FrameHostProfile.Profile;
                var wallDir = _frameManager.Frame.CommonWallFrameInfo.StartToEndDirection.GetXYZ();
                var wallDirNeg = _frameManager.Frame.CommonWallFrameInfo.EndToStartDirection.GetXYZ();

                var intersectManager = new IntersectManager(totalFrameBoundary, _frameManager.DatumPlane);

                var leftStart = coreStartEnd.CoreStart;
                var rightStart = coreStartEnd.CoreEnd;

                // The side offset comes from FrameEndUtils, with the stud half-width passed as the
                // fallback.
                double offsetLeft = GetSideFamilySymbolOffset(FrameSide.Left, offset);
                // Moves the core start along the wall direction by the offset, so the probe line
                // runs through the end stud's centre rather than the profile edge.
                var curvePoint = _frameManager.DatumPlane.OffsetPointOnLayerSurface(leftStart, wallDir, offsetLeft);
                var lineLeft = LineUtils.NewLineUnbound(curvePoint, XYZ.BasisZ);
                // The lengthening distance passed to Intersect is the offset plus one; an offset
                // of 0.15 gives 1.15.
                var lineHeight = offsetLeft + 1.0f;
                var leftSideIntersections = GetIntersections(intersectManager, lineLeft, beamDir, doc, lineHeight);

                // Fewer than two hits cannot bound a segment, so the left probe is rebuilt from
                // the wall's start point snapped to the closest point on the profile.
                if (leftSideIntersections.Count < 2)
                {
                    leftStart = TotalFrameUtils.GetStartPoint(_frameManager.FrameHost.ParentHost as Wall,
                                _frameManager.DatumPlane);
                    rightStart = TotalFrameUtils.GetEndPoint(_frameManager.FrameHost.ParentHost as Wall,
                        _frameManager.DatumPlane);
                    leftStart = ProfileUtilities.GetClosestPoint(totalFrameBoundary, leftStart, true);
                    rightStart = ProfileUtilities.GetClosestPoint(totalFrameBoundary, rightStart, true);

                    curvePoint = _frameManager.DatumPlane.OffsetPointOnLayerSurface(leftStart, wallDir, offsetLeft);
                    lineLeft = LineUtils.NewLineUnbound(curvePoint, XYZ.BasisZ);
                    leftSideIntersections = GetIntersections(intersectManager, lineLeft, beamDir, doc, lineHeight);
                }

                double offsetRight = GetSideFamilySymbolOffset(FrameSide.Right, offset);
                curvePoint = _frameManager.DatumPlane.OffsetPointOnLayerSurface(rightStart, wallDirNeg,
                    offsetRight);
                var lineRight = LineUtils.NewLineUnbound(curvePoint, XYZ.BasisZ);

                var rightSideIntersections = GetIntersections(intersectManager, lineRight, beamDir, doc, lineHeight);

                // The right retry recomputes and snaps only rightStart; the reassigned leftStart
                // is not used again.
                if (rightSideIntersections.Count < 2)
                {
                    leftStart = TotalFrameUtils.GetStartPoint(_frameManager.FrameHost.ParentHost as Wall,
                        _frameManager.DatumPlane);
                    rightStart = TotalFrameUtils.GetEndPoint(_frameManager.FrameHost.ParentHost as Wall,
                        _frameManager.DatumPlane);
                    rightStart = ProfileUtilities.GetClosestPoint(totalFrameBoundary, rightStart, true);
                    curvePoint = _frameManager.DatumPlane.OffsetPointOnLayerSurface(rightStart, wallDirNeg,
                        offsetRight);
                    lineRight = LineUtils.NewLineUnbound(curvePoint, XYZ.BasisZ);
                    rightSideIntersections = GetIntersections(intersectManager, lineRight, beamDir, doc, lineHeight);
                }

                // Ordering by Z makes First() the bottom hit and Last() the top hit for the
                // segment bounds and UIDs below.
                leftSideIntersections = leftSideIntersections.OrderBy(x => x.Z).ToList();
                rightSideIntersections = rightSideIntersections.OrderBy(x => x.Z).ToList();

                // The segment is placed at the core start's X and Y, not at the offset probe
                // position, and spans from the lowest hit's Z to the highest hit's Z.
                var vEndLine = leftSideIntersections.Count == 0 && leftSideCurves.Count == 0 ? null : LineUtils.NewLineBound(
                    coreStartEnd.CoreStart.GetXYZWithZ(leftSideIntersections.First().Z),
                    coreStartEnd.CoreStart.GetXYZWithZ(leftSideIntersections.Last().Z));

                var vEndLine2 = rightSideIntersections.Count == 0 && rightSideCurves.Count == 0 ? null : LineUtils.NewLineBound(
                    coreStartEnd.CoreEnd.GetXYZWithZ(rightSideIntersections.First().Z),
                    coreStartEnd.CoreEnd.GetXYZWithZ(rightSideIntersections.Last().Z));

                // With no hits and no side curve, a minimal-length vertical line at the core point
                // keeps a segment present for that end.
                if (vEndLine == null &&
                    leftSideCurves.Count == 0) //End of the wall is in the wall core and there is no beam
                {
                    vEndLine = LineUtils.GetLineOfMinimalLength(doc, coreStartEnd.CoreStart,
                        _frameManager.Frame.CommonWallFrameInfo.FrameV.BottomToTop);
                }

                if (vEndLine2 == null &&
                    rightSideCurves.Count == 0) //End of the wall is in the wall core and there is no beam
                {
                    vEndLine2 = LineUtils.GetLineOfMinimalLength(doc, coreStartEnd.CoreEnd,
                        _frameManager.Frame.CommonWallFrameInfo.FrameV.BottomToTop);
                }

                // Projects both lines onto the datum plane so the segments lie in the framing
                // layer.
                vEndLine = _frameManager.DatumPlane.PushCurveOnPlane(vEndLine, false) as Line;
                vEndLine2 = _frameManager.DatumPlane.PushCurveOnPlane(vEndLine2, false) as Line;


                // The end type is looked up from the core end's join type, and V-join data is
                // attached from the same core info.
                fsLeft = new EndFrameSegment(vEndLine, 0, FrameSide.Left,
                    defaultFrameInfo.GetFrameEndType(coreStartEnd.CoreStartInfo._wall0JoinType),
                    coreStartEnd.CoreStartInfo._wall0JoinType,
                    coreStartEnd.CoreStartInfo.GetVJoinData());
                fsRight = new EndFrameSegment(vEndLine2, 0, FrameSide.Right,
                    defaultFrameInfo.GetFrameEndType(coreStartEnd.CoreEndInfo._wall0JoinType),
                    coreStartEnd.CoreEndInfo._wall0JoinType,
                    coreStartEnd.CoreEndInfo.GetVJoinData());

                // The top and bottom neighbouring segment UIDs are resolved from the highest and
                // lowest hit points.
                if (leftSideIntersections.Count > 0)
                {
                    fsLeft.TopUID = helper.GetConnectedTopSegmentUid(leftSideIntersections.Last());
                    fsLeft.BottomUID = helper.GetConnectedBottomSegmentUid(leftSideIntersections.First());
                }

                if (rightSideIntersections.Count > 0)
                {
                    fsRight.TopUID = helper.GetConnectedTopSegmentUid(rightSideIntersections.Last());
                    fsRight.BottomUID = helper.GetConnectedBottomSegmentUid(rightSideIntersections.First());
                }

                fsLeft.AngleBetweenConnectingWalls = coreStartEnd.CoreStartInfo.AngleBetweenWalls;
                fsRight.AngleBetweenConnectingWalls = coreStartEnd.CoreEndInfo.AngleBetweenWalls;

                // Connection configs are initialised from the default wall frame settings only
                // after the join types are set.
                var dfi = _frameManager.Frame.GetDefaultFrameInfo();
                fsLeft.InitConnectionConfig(dfi.DefaultWallFrame);
                var dfiR = _frameManager.Frame.GetDefaultFrameInfo();
                fsRight.InitConnectionConfig(dfiR.DefaultWallFrame);


                lst.Add(fsLeft);
                lst.Add(fsRight);
            }
            else
            {
                // For non-wall hosts, each side's offset shifts a side curve inward along the
                // frame's left-to-right axis.
                double offsetLeft = GetSideFamilySymbolOffset(FrameSide.Left, offset);
                double offsetRight = GetSideFamilySymbolOffset(FrameSide.Right, offset);

                var intersectManager = new IntersectManager(_frameManager.FrameHostProfile.Profile, _frameManager.DatumPlane);

                var frameVector = _frameManager.FramesVectors.LeftToRight;

                CoreConnectionInfo coreStartEnd = null;
                // Core connection info and the part join helper are created only when a Part sits
                // directly on a Wall; otherwise both stay null.
                var isPart = _frameManager.FrameHost.DirectFrameHost is Part &&
                             _frameManager.FrameHost.ParentHost is Wall;

                PartEndConnectionsFromHostHelper partEndJoinHelper = null;

                if (isPart)
                {
                    coreStartEnd = WallCoreConnectionUtilities.GetWallCoreStartEndPoint(_frameManager.FrameHost.ParentHost as Wall,
                        _frameManager.FrameHostProfile, _frameManager.Frame,
                        framingSymbol.GetB(), .1, false, true);
                    partEndJoinHelper = new PartEndConnectionsFromHostHelper(_frameManager, coreStartEnd);
                }

                Line vEndLineLeft = null;

                var totalFrameProfileList = _frameManager.FrameHostProfile.Profile.ToList();

                if (leftSideCurves.Any())
                {
                    // The first left side curve, moved right by the left offset, becomes the probe
                    // line.
                    vEndLineLeft = LineUtils.MoveLine(leftSideCurves.First() as Line, frameVector * offsetLeft);

                    // When that curve starts near the wall core start and the core start is a V
                    // join, the probe is replaced by a vertical line at the core start; its length
                    // of 2 is irrelevant because the line is made unbound later.
                    if (partEndJoinHelper?.IsPointNearTheStart(leftSideCurves.First().GetEndPoint(0)) == true &&
                        coreStartEnd != null && coreStartEnd.CoreStartInfo._wall0JoinType.IsVJoin())
                    {
                        vEndLineLeft = LineUtils.NewLineBound(coreStartEnd.CoreStart,
                            coreStartEnd.CoreStart + _frameManager.FramesVectors.BottomToTop * 2);
                    }
                }
                else
                {
                    // With no left curve, the probe passes through the profile point that the
                    // direction comparer orders first along LeftToRight.
                    vEndLineLeft = LineUtils.NewLineUnbound(totalFrameProfileList.GetPointsOfCurves()
                        .OrderBy(x => x, new XYZ_ByDirectionComparer(_frameManager.Frame.CommonWallFrameInfo.FrameV.LeftToRight)).FirstOrDefault(), _frameManager.Frame.CommonWallFrameInfo.FrameV.BottomToTop);
                }

                // The vector is negated so the right side curve moves leftward, into the frame.
                frameVector = _frameManager.FramesVectors.LeftToRight.Negate();

                Line vEndLineRight = null;

                if (rightSideCurves.Any())
                {
                    vEndLineRight = LineUtils.MoveLine(rightSideCurves.First() as Line, frameVector * offsetRight);

                    if (partEndJoinHelper?.IsPointNearTheEnd(rightSideCurves.First().GetEndPoint(0)) == true &&
                        coreStartEnd != null && coreStartEnd.CoreEndInfo._wall0JoinType.IsVJoin())
                    {
                        vEndLineRight = LineUtils.NewLineBound(coreStartEnd.CoreEnd,
                            coreStartEnd.CoreEnd + _frameManager.FramesVectors.BottomToTop * 2);
                    }
                }
                else
                {
                    vEndLineRight = LineUtils.NewLineUnbound(totalFrameProfileList.GetPointsOfCurves()
                        .OrderBy(x => x, new XYZ_ByDirectionComparer(_frameManager.Frame.CommonWallFrameInfo.FrameV.LeftToRight.Negate())).FirstOrDefault(), _frameManager.Frame.CommonWallFrameInfo.FrameV.BottomToTop);
                }

                // Unbinding lets the intersection span the full profile height regardless of the
                // source curve's length.
                vEndLineLeft.MakeUnbound();
                vEndLineRight.MakeUnbound();

                var leftSideIntersections = GetIntersections(intersectManager, vEndLineLeft, beamDir, doc);
                var rightSideIntersections = GetIntersections(intersectManager, vEndLineRight, beamDir, doc);

                // Falls back to the datum plane's bottom-to-top vector when the frame vectors are
                // unavailable.
                var asc2 = new XYZ_ByDirectionComparer(_frameManager.FramesVectors != null && _frameManager.FramesVectors.BottomToTop != null ? _frameManager.FramesVectors.BottomToTop : _frameManager.DatumPlane.BottomToTop);

                leftSideIntersections.Sort(asc2);
                rightSideIntersections.Sort(asc2);

                // The bound line runs from the lowest hit to the highest hit after sorting.
                var vEndLine =
                    LineUtils.NewLineBound(leftSideIntersections.FirstOrDefault(), leftSideIntersections.LastOrDefault());
                var vEndLine2 = LineUtils.NewLineBound(rightSideIntersections.FirstOrDefault(),
                    rightSideIntersections.LastOrDefault());

                if (vEndLine == null && leftSideCurves.Count == 0)
                {
                    vEndLine = LineUtils.GetLineOfMinimalLength(doc, leftSideIntersections.First(),
                        _frameManager.Frame.CommonWallFrameInfo.FrameV.BottomToTop);
                }

                if (vEndLine2 == null && rightSideCurves.Count == 0)
                {
                    vEndLine2 = LineUtils.GetLineOfMinimalLength(doc, rightSideIntersections.First(),
                        _frameManager.Frame.CommonWallFrameInfo.FrameV.BottomToTop);
                }

                // Join types default to FTS on the left and F on the right; for parts, the helper
                // below may overwrite them from the parent wall.
                fsLeft = new EndFrameSegment(vEndLine, 0, FrameSide.Left,
                    defaultFrameInfo.GetFrameEndType(WallJoinType.FTS), WallJoinType.FTS, null);
                fsRight = new EndFrameSegment(vEndLine2, 0, FrameSide.Right,
                    defaultFrameInfo.GetFrameEndType(WallJoinType.F), WallJoinType.F, null);
                fsLeft.TopUID = helper.GetConnectedTopSegmentUid(leftSideIntersections.Last());
                fsLeft.BottomUID = helper.GetConnectedBottomSegmentUid(leftSideIntersections.First());

                fsRight.TopUID = helper.GetConnectedTopSegmentUid(rightSideIntersections.Last());
                fsRight.BottomUID = helper.GetConnectedBottomSegmentUid(rightSideIntersections.First());

                if (isPart)
                {
                    partEndJoinHelper?.AssignFrameEndJoinsFromParentHost(fsLeft, fsRight, framingSymbol, defaultFrameInfo);
                }

                var dfi = _frameManager.Frame.GetDefaultFrameInfo();
                fsLeft.InitConnectionConfig(dfi.DefaultWallFrame);
                fsRight.InitConnectionConfig(dfi.DefaultWallFrame);


                lst.Add(fsLeft);
                lst.Add(fsRight);
            }

            // Sides without curves get their custom connection's beam count cleared and are
            // flagged as triangle ends; the null-conditionals skip ends that have no config.
            try
            {
                if (leftSideCurves.Count == 0)
                {
                    fsLeft.ConnectionConfig?.CustomConnection?.NullifyBeamCount();
                    fsLeft.IsInTriangleEnd = true;
                }

                if (rightSideCurves.Count == 0)
                {
                    fsRight.ConnectionConfig?.CustomConnection?.NullifyBeamCount();
                    fsRight.IsInTriangleEnd = true;
                }
            }
            catch
            {
                
            }

            // Flipping runs last so it sees the final join types and overrides the configs set
            // above.
            FlipFsplitedJoinsIfNeeded(_frameManager.FrameHost, defaultFrameInfo, _frameManager.Frame,
                fsLeft, fsRight);

            return lst;
        }

        /// <summary>
        /// Delegates to FrameEndUtils with this manager's frame, profile and document, and passes
        /// the fallback through.
        /// </summary>
        public double GetSideFamilySymbolOffset(FrameSide frameSide, double fallbackValue = 0)
        {
            return FrameEndUtils.GetSideFamilySymbolOffset(frameSide, _frameManager.Frame, _frameManager.FrameHostProfile,
                _frameManager.FrameHost.Document, fallbackValue);
        }

        /// <summary>
        /// Reruns the flip for an already-stored frame, reading the host, defaults and end segments
        /// back from the TotalFrame.
        /// </summary>
        public static void FlipFsplitedJoinsIfNeeded(TotalFrame frame, Document doc)
        {
            FlipFsplitedJoinsIfNeeded(frame.CommonWallFrameInfo.GetFrameHost(doc), frame.GetDefaultFrameInfo().DefaultWallFrame, frame, frame.GetLeftEndFrameSegment(), frame.GetRightEndFrameSegment());
        }

        /// <summary>
        /// Acts only when the parent host's ReverseStartEndConnections flag is true; otherwise
        /// nothing changes, not even the flipped flags. Each end with an F-split join receives the
        /// opposite join's connection config and end type, while its JoinType itself stays
        /// unchanged. IsFSplitedEndAndFlippedToOpposite records which ends were switched.
        /// </summary>
        public static void FlipFsplitedJoinsIfNeeded(FramingHost frameHost,
            DefaultWallFrameInfo defaultFrameInfo, TotalFrame totalWallFrameExternal, EndFrameSegment leftEnd, EndFrameSegment rightEnd)
        {
            string param = GLOBAL_PARAMETERS.ReverseStartEndConnections;
            if (frameHost.ParentHost.GetParameterValueAsBooleanNotNullable(param))
            {
                if (leftEnd.JoinType.IsFSplittedJoin())
                {
                    var opposite = leftEnd.JoinType.GetOppositeFSplittedJoin();
                    leftEnd.ConnectionConfig =
                        EndFrameSegment.PickConnectionConfig(totalWallFrameExternal.GetDefaultFrameInfo().DefaultWallFrame, opposite);
                    leftEnd.EndType = defaultFrameInfo.GetFrameEndType(opposite);
                    leftEnd.IsFSplitedEndAndFlippedToOpposite = true;
                }
                else
                {
                    leftEnd.IsFSplitedEndAndFlippedToOpposite = false;
                }

                if (rightEnd.JoinType.IsFSplittedJoin())
                {
                    var opposite = rightEnd.JoinType.GetOppositeFSplittedJoin();
                    rightEnd.ConnectionConfig = EndFrameSegment.PickConnectionConfig(totalWallFrameExternal.GetDefaultFrameInfo().DefaultWallFrame, opposite);
                    rightEnd.EndType = defaultFrameInfo.GetFrameEndType(opposite);
                    rightEnd.IsFSplitedEndAndFlippedToOpposite = true;
                }
                else
                {
                    rightEnd.IsFSplitedEndAndFlippedToOpposite = false;
                }
            }
        }

        /// <summary>
        /// Returns an empty list when the line is null, when Intersect yields nothing, or when it
        /// throws. Otherwise the hits are sorted along sortDirection and projected onto the datum
        /// plane, with lengthenDist passed through to Intersect.
        /// </summary>
        private List<XYZ> GetIntersections(IntersectManager intersectManager,
           Line leftLine, XYZ sortDirection, Document doc, double lengthenDist = 0)
        {
            var positions = new List<XYZ>();
            try
            {
                if (leftLine != null)
                {
                    var list = intersectManager.Intersect(leftLine, lengthenDist);
                    if (list != null && list.Count > 0)
                    {
                        var asc = new XYZ_ByDirectionComparer(sortDirection);

                        list.Sort(asc);

                        positions = _frameManager.DatumPlane.PushPointsOnPlane(list);
                    }
                }
            }
            catch
            {
            }

            return positions;
        }
    }
}
