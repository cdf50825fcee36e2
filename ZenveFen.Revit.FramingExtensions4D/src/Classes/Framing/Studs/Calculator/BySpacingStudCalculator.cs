/*
 * Computes vertical stud segments for a wall frame at a regular spacing, split into a left group
 * and a right group that both run toward a centre point found on the profile.
 * GetLeftRightStudGroups first lets L-corner recalculation adjust the spacing. It then either
 * takes curtain-wall groups or builds the left group and feeds its leftover distance into the
 * right group so the two spacing runs meet at the centre. Each side counts its studs with a static
 * calculator and places them through IntersectManager against the host profile. AddSegments turns
 * each intersection result into a segment tagged with top and bottom connections through a shared
 * helper whose tolerance it resets on every call.
 */
using Autodesk.Revit.DB;
using ZenveFen.Geometry;
using ZenveFen.Geometry.Comparers;
using ZenveFen.Revit.FramingExtensions4D.Classes.DataClasses;
using ZenveFen.Revit.FramingExtensions4D.Classes.Framing.FrameEnds;
using ZenveFen.Revit.FramingExtensions4D.Classes.Intersect;
using ZenveFen.Revit.FramingExtensions4D.Classes.Profile.CurtainWallModel;
using ZenveFen.Revit.FramingExtensions4D.Frame;
using ZenveFen.Utilities;
using System;
using System.Collections.Generic;
using System.Linq;
using ZenveFen.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig;
using ZenveFen.Revit.FramingExtensions4D.Classes.Framing.Studs;
using ZenveFen.Revit.FramingExtensions4D.Classes.Profile;

namespace ZenveFen.Revit.FramingExtensions4D.Classes.Framing.Studs.Calculator
{
    public class BySpacingStudCalculator : IStudsCalculator
    {
        private readonly WallFramingManager _frameManager;
        /// <summary>
        /// Built once from the frame in the constructor and reused by every AddSegments call. Its
        /// tolerance is overwritten on each of those calls.
        /// </summary>
        private readonly ConnectsToTopBottomProfileHelper _connectedSegmentsHelper;
        private readonly TotalFrame _frame;

        public BySpacingStudCalculator(WallFramingManager frameManager)
        {
            _frameManager = frameManager;
            _frame = _frameManager.Frame;
            _connectedSegmentsHelper = ConnectsToTopBottomProfileHelper.GetFromFrame(frameManager.Frame);
        }

        /// <summary>
        /// The left group must be computed before the right one, because the right count uses the
        /// leftOver produced by the left pass. Each side's offset is DGL1 or DGR1 plus the frame's
        /// side offset for that side.
        /// </summary>
        public void GetLeftRightStudGroups(out VerticalFrameSegmentGroup leftVerticalSegmentGroup,
            out VerticalFrameSegmentGroup rightVerticalSegmentGroup)
        {
            // Becomes true only when the L-corner recalculation reports a changed spacing. It is
            // passed to the left pass so a lone forced left stud can be left to the right side.
            var recalculatedFrame = false;
            if (RecalculateLCorners.IsRecalculateLCornersEnabled(_frameManager.Frame))
            {
                var RLFItem = new RecalculateLCorners(_frameManager);
                var recalculatedSpacing = RLFItem.RecalculateLExternalJoinFreeSpacing();
                if (recalculatedSpacing)
                    recalculatedFrame = true;
            }

            // This check comes after the L-corner recalculation, so that recalculation still runs
            // when studs are disabled. Both groups are then returned with no segments.
            if (_frameManager.Frame.DefaultFrameInfo.DefaultVerticalStudsInfo.AddStuds == false)
            {
                leftVerticalSegmentGroup = new VerticalFrameSegmentGroup(FrameSide.Left, 0);
                rightVerticalSegmentGroup = new VerticalFrameSegmentGroup(FrameSide.Right, 0);
                return;
            }

            // Curtain walls take their groups from the curtain wall model instead of from spacing.
            // A freshly built helper then assigns each left segment's top and bottom UIDs from its
            // profile curve's end and start points.
            if (CurtainWallAnalyzer.IsCurtainWall(_frameManager.FrameHost))
            {
                _frameManager.CurtainWallModel.GetVerticalSegmentGroups(out leftVerticalSegmentGroup,
                    out rightVerticalSegmentGroup);

                ConnectsToTopBottomProfileHelper connectsToTopBottomProfileHelper =
                    ConnectsToTopBottomProfileHelper.GetFromFrame(_frameManager
                        .Frame);
                foreach (var groupSegment in leftVerticalSegmentGroup.Segments)
                {
                    groupSegment.TopUID = connectsToTopBottomProfileHelper.GetConnectedTopSegmentUid(groupSegment
                        .ProfileCurve
                        .GetEndPoint());
                    groupSegment.BottomUID = connectsToTopBottomProfileHelper.GetConnectedBottomSegmentUid(groupSegment
                        .ProfileCurve
                        .GetStartPoint());
                }
            }
            else
            {
                leftVerticalSegmentGroup = GetLeftStudsInsertPoints(
                    _frameManager.Frame.CommonWallFrameInfo.DGL1 +
                    _frameManager.Frame.GetSideOffset(FrameSide.Left), out double leftOver, recalculatedFrame);
                rightVerticalSegmentGroup = GetRightStudsInsertPoints(
                    _frameManager.Frame.CommonWallFrameInfo.DGR1 +
                    _frameManager.Frame.GetSideOffset(FrameSide.Right), leftOver);
            }
        }

        /// <summary>
        /// Counts studs from the start offset up to the centre point, places them from startPoint
        /// toward the right, and adds a centre stud when IsStudInCenterNeeded requires it. leftOver
        /// receives the gap between the last regular stud and the centre from
        /// CalculateNumberOfStudsLeft, or leftToCenter when the single stud is handed to the right
        /// side.
        /// </summary>
        private VerticalFrameSegmentGroup GetLeftStudsInsertPoints(
            double offsetFromStart, out double leftOver, bool ifSingleStudPlaceFromRight = false)
        {
            leftOver = 0;
            var result = new VerticalFrameSegmentGroup(FrameSide.Left);
            //Init local variables
            var frameFormV = _frameManager.DatumPlane.BottomToTop;
            // Init runs before GetStartEndPointsForVerticalStudPlacement; its outputs are
            // discarded here.
            _frameManager.Init(out _, out _);
            XYZ frameFormLeftToRight = _frame.CommonWallFrameInfo.StartToEndDirection.GetXYZ();
            XYZ startPoint = null;
            XYZ endPoint = null;
            var xYzComparer = new XYZ_ByDirectionComparer(frameFormV);
            _frameManager.GetStartEndPointsForVerticalStudPlacement(_frame, frameFormLeftToRight, ref startPoint,
                ref endPoint);
            // Any exception, including First() on an empty intersection list, is swallowed. The
            // method then returns whatever segments were added so far, and leftOver keeps its last
            // assigned value.
            try
            {
                var distanceBetween = _frameManager.Frame.CommonWallFrameInfo.SPLM;
                var lengthenDist = distanceBetween;
                // On curved walls the SPLM spacing becomes a distance on the arc, taken at the
                // distance from the current layer centre to the last external sheathing.
                // lengthenDist becomes the matching linear distance, used as the intersection
                // step.
                if (_frameManager.DatumPlane.CurrentArc != null)
                {
                    distanceBetween = CurveUtils.GetDistanceOnArc(_frameManager.DatumPlane.CurrentArc,
                        distanceBetween,
                        WallFramingManager.GetDistanceFromCurentLayerCenterToExternalArcLastSheating(_frameManager
                            .FrameHostProfile));
                    lengthenDist =
                        CurveUtils.GetLinearDistanceFromArDistance(_frameManager.DatumPlane.CurrentArc,
                            distanceBetween);
                }

                var distanceStartToEnd = _frameManager.DatumPlane.GetDistanceOnSurface(startPoint, endPoint,
                    _frame.CommonWallFrameInfo.FrameV.LeftToRight);
                var studInCenter = _frameManager.IsStudInCenterNeeded(distanceBetween, _frame, distanceStartToEnd);

                var frameFormCurveOn = _frameManager.DatumPlane.GetUnboundCurveOnSurface(startPoint, frameFormLeftToRight);
                var frameFormLine =
                    LineUtils.NewLineUnbound(_frameManager.GetProfileTopCenterRecalculated(startPoint, frameFormLeftToRight),
                        frameFormV);
                var resultPoints = IntersectionUtils.GetIntersectPointsReal(frameFormLine, frameFormCurveOn);
                // The centre point is where a vertical line through the recalculated profile top
                // centre meets the surface curve through startPoint. With no intersection, First()
                // throws and the catch returns an empty group.
                var studOnCenterPoint = resultPoints.First();

                var leftToCenter = _frameManager.DatumPlane.GetDistanceOnSurface(startPoint, studOnCenterPoint,
                    _frame.CommonWallFrameInfo.FrameV.LeftToRight);
                // The start offset goes through GetDistanceOnSurface so it is on the same measure
                // as leftToCenter and distanceBetween.
                var numberOfStudsLeft =
                    CalculateNumberOfStudsLeft(distanceBetween,
                        _frameManager.DatumPlane.GetDistanceOnSurface(offsetFromStart), _frame,
                        ref leftOver, studInCenter, leftToCenter);

                var frameHostProfile = TopBottomProfileDetector.GetFrameFrameHostProfileForStuds(_frameManager);
                var intersectionManager = new IntersectManager(frameHostProfile, _frameManager.DatumPlane);

                // A stud is forced when none fits before the centre, the centre is nearer than one
                // spacing, no centre stud is wanted and the wall is longer than one spacing. If
                // L-corner recalculation changed the frame, the left side instead places nothing
                // and reports the whole leftToCenter as leftover.
                if (numberOfStudsLeft == 0)
                {
                    if (leftToCenter < distanceBetween)
                    {
                        if (studInCenter == false && distanceStartToEnd > distanceBetween)
                        {
                            if (numberOfStudsLeft == 0 && ifSingleStudPlaceFromRight)
                            {
                                leftOver = leftToCenter;
                                return result;
                            }

                            numberOfStudsLeft = 1;
                            // This subtracts the offsetFromStart parameter as passed in, not the
                            // surface-converted value used for the count.
                            leftOver = leftOver - offsetFromStart;
                        }
                    }
                }

                // First stud position: startPoint moved by offsetFromStart along the left-to-right
                // direction on the layer surface.
                var frameFormPointBottomStud =
                    _frameManager.DatumPlane.OffsetPointOnLayerSurface(startPoint, frameFormLeftToRight, offsetFromStart,
                        false, true);


                // The same lenDist is the last argument to Intersect and, inside AddSegments, the
                // tolerance for finding connected top and bottom segments.
                var lenDist = GetLengthenIntersectionDistance(startPoint, frameFormPointBottomStud);
                var resultPointsLeft =
                    intersectionManager.Intersect(numberOfStudsLeft, lengthenDist, frameFormPointBottomStud,
                        frameFormLeftToRight, _frameManager.FrameHostProfile.ProfilePlane, frameFormV, lenDist);

                AddSegments(result, resultPointsLeft, xYzComparer, lenDist, FrameSide.Left);

                // The centre stud is intersected as a single stud starting at studOnCenterPoint,
                // with 0 as the final distance. It is appended to the same group after the regular
                // studs.
                if (studInCenter)
                {
                    resultPointsLeft =
                        intersectionManager.Intersect(1, lengthenDist, studOnCenterPoint, frameFormLeftToRight,
                            _frameManager.FrameHostProfile.ProfilePlane, frameFormV, 0);

                    AddSegments(result, resultPointsLeft, xYzComparer, lenDist, FrameSide.Left);
                }
            }
            catch
            {
                // ignored
            }

            return result;
        }

        /// <summary>
        /// Mirrors the left pass, starting from endPoint along the frameFormLR direction returned
        /// by Init. It adds no centre stud and no forced single stud; leftLeftover from the left
        /// pass shifts the span used in the count. Exceptions are swallowed and the partial group
        /// is returned.
        /// </summary>
        private VerticalFrameSegmentGroup GetRightStudsInsertPoints(
            double offsetFromStart, double leftLeftover)
        {
            var result = new VerticalFrameSegmentGroup(FrameSide.Right);

            try
            {
                var distanceBetween = _frameManager.Frame.CommonWallFrameInfo.SPLM;
                //Init local variables
                var frameFormV = _frameManager.DatumPlane.BottomToTop;
                _frameManager.Init(out var frameFormLeftToRight, out var frameFormLR);
                XYZ startPoint = null;
                XYZ endPoint = null;

                var xYzComparer = new XYZ_ByDirectionComparer(frameFormV);
                _frameManager.GetStartEndPointsForVerticalStudPlacement(_frame, frameFormLeftToRight, ref startPoint,
                    ref endPoint);


                // The centre point is found again, this time on the surface curve through
                // endPoint, and rightToCenter is measured from endPoint to it.
                var frameFormCurveOn =
                    _frameManager.DatumPlane.GetUnboundCurveOnSurface(endPoint,
                        frameFormLR);
                var frameFormLine = LineUtils.NewLineUnbound(_frameManager.GetProfileTopCenterRecalculated(startPoint, frameFormLeftToRight),
                    frameFormV);

                var resultPoints = IntersectionUtils.GetIntersectPointsReal(frameFormLine, frameFormCurveOn);

                var studOnCenterPoint =
                    resultPoints
                        .First();

                var rightToCenter =
                    _frameManager.DatumPlane.GetDistanceOnSurface(endPoint, studOnCenterPoint,
                        _frame.CommonWallFrameInfo.FrameV.LeftToRight);

                var lengthenDist = distanceBetween;
                if (_frameManager.DatumPlane.CurrentArc != null)
                {
                    distanceBetween = CurveUtils.GetDistanceOnArc(_frameManager.DatumPlane.CurrentArc,
                        distanceBetween,
                        WallFramingManager.GetDistanceFromCurentLayerCenterToExternalArcLastSheating(_frameManager
                            .FrameHostProfile));
                    lengthenDist =
                        CurveUtils.GetLinearDistanceFromArDistance(_frameManager.DatumPlane.CurrentArc,
                            distanceBetween);
                }

                var numberOfStudsRight =
                    CalculateNumberOfStudsRight(distanceBetween,
                        _frameManager.DatumPlane.GetDistanceOnSurface(offsetFromStart), _frame,
                        leftLeftover, ref rightToCenter);

                // Unlike the left pass, intersection runs against FrameHostProfile.Profile
                // directly, not the profile from TopBottomProfileDetector.
                var intersectionManager = new IntersectManager(_frameManager.FrameHostProfile.Profile, _frameManager.DatumPlane);
                var frameFormPointEndStud =
                    _frameManager.DatumPlane.OffsetPointOnLayerSurface(endPoint, frameFormLR,
                        offsetFromStart, false, true);
                var lenDist = GetLengthenIntersectionDistance(endPoint, frameFormPointEndStud);
                var resultPointsRight =
                    intersectionManager.Intersect(numberOfStudsRight, lengthenDist, frameFormPointEndStud,
                        frameFormLR, _frameManager.FrameHostProfile.ProfilePlane, frameFormV, lenDist);

                AddSegments(result, resultPointsRight, xYzComparer, lenDist, FrameSide.Right);
            }
            catch
            {
                // ignored
            }

            return result;
        }

        /// <summary>
        /// Counts regular studs as floor(span / spacing + 1), with span = leftToCenter -
        /// offsetFromStart. Example: leftToCenter 100, offset 10 and spacing 16 give span 90 and
        /// 90/16 + 1 = 6.625. That means 6 studs at 10, 26, 42, 58, 74 and 90, and leftOver = 90 %
        /// 16 = 10.
        /// </summary>
        private static int CalculateNumberOfStudsLeft(double distanceBetween, double offsetFromStart,
            TotalFrame totalWallFrame, ref double leftOver, bool addStudOnCenter, double leftToCenter)
        {
            int num = (int)Math.Floor((leftToCenter - offsetFromStart) / distanceBetween + 1);

            //Left over = Distance between last stud and stud on center
            leftOver = (leftToCenter - offsetFromStart) % distanceBetween;
            // A negative span, where the centre lies before the first stud position, makes
            // leftOver the whole leftToCenter instead of the negative C# remainder.
            if (leftToCenter - offsetFromStart < 0 && !DoubleUtilities.IsDoublesEqual(leftToCenter - offsetFromStart, 0))
                leftOver = leftToCenter;

            // If the last stud lands on the centre and a centre stud is also added, one regular
            // stud is dropped so the two don't coincide. With leftToCenter 90, offset 10 and
            // spacing 16 there are 6 studs, the last at 90, so 5 remain.
            if (DoubleUtilities.IsDoublesEqual((offsetFromStart + ((num - 1) * distanceBetween)), leftToCenter) &&
                       addStudOnCenter)
            {
                num--;
            }

            // A leftover equal, within tolerance, to zero or to one full spacing counts as no
            // leftover.
            if (DoubleUtilities.IsDoublesEqual(leftOver - distanceBetween, 0) ||
                DoubleUtilities.IsDoublesEqual(leftOver, 0))
                leftOver = 0;

            // For Both and FreeBoth the leftover is recomputed from the span. Without a centre
            // stud, a leftover above half a spacing adds one stud past the centre and makes
            // leftOver negative. In the first example, 10 > 8 gives 7 studs and leftOver -6.
            if (totalWallFrame.CommonWallFrameInfo.StudSpacingType == DataClasses.DefaultConfig.Config.SpacingType.Both ||
                totalWallFrame.CommonWallFrameInfo.StudSpacingType == DataClasses.DefaultConfig.Config.SpacingType.FreeBoth)
            {
                leftOver = ((leftToCenter - offsetFromStart) % distanceBetween);
                if (DoubleUtilities.IsDoublesEqual(leftOver - distanceBetween, 0) || DoubleUtilities.IsDoublesEqual(leftOver, 0))
                    leftOver = 0;

                //Generation for c1, c2,...,nF if needed
                if (!addStudOnCenter)
                {
                    if (leftOver > distanceBetween * 0.5)
                    {
                        num++;
                        leftOver = leftOver - distanceBetween;
                    }
                    else if (DoubleUtilities.IsDoublesEqual((int)Math.Ceiling((leftToCenter - offsetFromStart) / distanceBetween + 1), (leftToCenter - offsetFromStart) / distanceBetween + 1)
                        && num != (int)Math.Ceiling((leftToCenter - offsetFromStart) / distanceBetween + 1))
                        num++;
                }
            }
            else if (DoubleUtilities.IsDoublesEqual((int)Math.Ceiling((leftToCenter - offsetFromStart) / distanceBetween + 1),
                         (leftToCenter - offsetFromStart) / distanceBetween + 1)
                     && num != (int)Math.Ceiling((leftToCenter - offsetFromStart) / distanceBetween + 1))
                num++;

            // Runs last, so a spacing within 100 of Int32.MaxValue gives 0 regardless of every
            // earlier adjustment.
            if ((Int32.MaxValue - distanceBetween) < 100)
                num = 0;

            return num;
        }

        /// <summary>
        /// Counts from the end offset toward the centre using rightToCenter before leftLeftover is
        /// added. The shifted rightToCenter is what the later equality checks compare against.
        /// Example: rightToCenter 90, offset 10, spacing 16 and leftLeftover 0 give 6 studs with
        /// the last at 90, equal to the centre, so 5 remain. For Both or FreeBoth, the stud is kept
        /// if leftLeftover rounded to three decimals is positive.
        /// </summary>
        private static int CalculateNumberOfStudsRight(double distanceBetween, double offsetFromStart,
            TotalFrame totalWallFrame, double leftLeftover, ref double rightToCenter)
        {
            int num = (int)Math.Floor(((rightToCenter - offsetFromStart) / distanceBetween) + 1);
            rightToCenter += leftLeftover;
            if (distanceBetween == Int32.MaxValue)
                num = 0;

            if (DoubleUtilities.IsDoublesEqual((((num - 1) * distanceBetween) + offsetFromStart), rightToCenter))
            {
                num--;
                if (totalWallFrame.CommonWallFrameInfo.StudSpacingType == DataClasses.DefaultConfig.Config.SpacingType.Both ||
                    totalWallFrame.CommonWallFrameInfo.StudSpacingType == DataClasses.DefaultConfig.Config.SpacingType.FreeBoth)
                {
                    if (Math.Round(leftLeftover, 3) > 0)
                        num = num + 1;
                }
            }

            // When the left leftover exceeds half a spacing and the last right stud sits exactly
            // (spacing - leftLeftover) short of the shifted centre distance, one stud is removed.
            if (leftLeftover > (distanceBetween * 0.5) && DoubleUtilities.IsDoublesEqual((((num - 1) *
           distanceBetween) + offsetFromStart),
           (rightToCenter - (distanceBetween - (leftLeftover)))))
                num--;

            // These two zero checks come last and override the earlier adjustments.
            if ((Int32.MaxValue - distanceBetween) < 100)
                num = 0;
            if (((rightToCenter + leftLeftover) - offsetFromStart) < 0)
                num = 0;
            return num;
        }

        /// <summary>
        /// Returns the 2D distance from the profile point closest to rightP to firstPoint, plus
        /// 0.01.
        /// </summary>
        private double GetLengthenIntersectionDistance(XYZ rightP, XYZ firstPoint)
        {
            var closestPoint =
                ProfileUtilities.GetClosestPoint(_frameManager.FrameHostProfile.Profile, rightP, true);
            var lenDist = closestPoint.Get2DDistance(firstPoint) + 0.01;
            return lenDist;
        }
        
        /// <summary>
        /// Turns each intersection point list into one segment from its lowest to its highest point
        /// along the comparer's direction. Null lists, or lists with fewer than two points, are
        /// skipped and don't consume an index. Indices restart at 0 on every call, the return value
        /// is the number of segments added, and the helper tolerance set here stays in effect
        /// afterwards.
        /// </summary>
        protected int AddSegments(VerticalFrameSegmentGroup result, List<List<XYZ>> resultPoints,
            XYZ_ByDirectionComparer xyzDirComparer, double lengthenDist, FrameSide side)
        {
            int num = 0;
            _connectedSegmentsHelper.SetTolerance(lengthenDist);
            foreach (var intersectResultPoints in resultPoints)
            {
                if (intersectResultPoints == null || intersectResultPoints.Count < 2)
                    continue;
                // Sorting must precede FixMoreThenTwoPointsInStud and the First()/Last() reads,
                // which are taken as bottom and top.
                intersectResultPoints.Sort(xyzDirComparer);
                IntersectManager.FixMoreThenTwoPointsInStud(intersectResultPoints);
                var vFrameSegment = new VerticalFrameSegment(
                    LineUtils.NewLineBound(intersectResultPoints.First(), intersectResultPoints.Last()), num++, side)
                {
                    TopUID =
                        _connectedSegmentsHelper.GetConnectedTopSegmentUid(intersectResultPoints.Last()),
                    BottomUID =
                        _connectedSegmentsHelper.GetConnectedBottomSegmentUid(intersectResultPoints.First())
                };
                result.Segments.Add(vFrameSegment);
            }

            return num;
        }
    }
}
