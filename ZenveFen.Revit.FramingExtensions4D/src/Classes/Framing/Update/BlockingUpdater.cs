/*
 * Computes blocking pieces (noggings) for one measuring line across a frame. The line is
 * intersected with the calculated outer profile, and each pair of neighbouring intersections is
 * tested as a candidate piece spanning two members. The public TryAddNogging overload reads the
 * array direction and limits and calls the worker overload. The worker filters each pair through
 * segment, frame-model, opening, length and plate-crossing checks, then builds a
 * HorizontalFrameSegment with end angles, cut heights and join data. Accepted pieces pass through
 * a bay count manager that decides which of them enter the output list, while the piece and row
 * counters are passed by ref so that successive calls keep counting. The other static helpers
 * compute block widths, shortened test lines and end slopes.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using ZenveFen.Geometry;
using ZenveFen.GeometryAnalyzer.ValueObjects;
using ZenveFen.Repository;
using ZenveFen.Revit.Extentions;
using ZenveFen.Revit.Extentions.Calculate.Intersections;
using ZenveFen.Revit.FramingExtensions4D.Classes.Bounding;
using ZenveFen.Revit.FramingExtensions4D.Classes.DataClasses;
using ZenveFen.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig;
using ZenveFen.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.Config;
using ZenveFen.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.ViewModel.Noggings;
using ZenveFen.Revit.FramingExtensions4D.Classes.DataClasses.Profile;
using ZenveFen.Revit.FramingExtensions4D.Classes.Framing.Nogging;
using ZenveFen.Revit.FramingExtensions4D.Classes.Framing.Update.Nogging;
using ZenveFen.Revit.FramingExtensions4D.Classes.Framing.Update.TopBottomPlates.CreateUpdate.Common;
using ZenveFen.Revit.FramingExtensions4D.Classes.Mark;
using ZenveFen.Revit.FramingExtensions4D.Classes.Profile;
using ZenveFen.Revit.FramingExtensions4D.Classes.Services.Search;
using ZenveFen.Revit.FramingExtensions4D.Classes.Utils;
using ZenveFen.Revit.FramingExtensions4D.Frame;
using ZenveFen.Utilities;
using ZenveFen.WorkshopDrawings.Model;

using Autodesk.Revit.DB;
using Autodesk.Revit.DB.Structure;

namespace ZenveFen.Revit.FramingExtensions4D.Classes.Framing.Update
{
    /// <summary>
    /// All members are static; the only state kept between calls is the DIAGONAL_NOGGINGS flag, so
    /// results otherwise depend only on the arguments passed in.
    /// </summary>
    public class BlockingUpdater
    {
        /// <summary>
        /// Mutable static flag read by GetAngle: while true, horizontal noggings get their end
        /// slope from GetStartSlopeNewWay instead of BeamCreator.GetSlope. Because it is static,
        /// changing it affects every later call in the process.
        /// </summary>
        public static bool DIAGONAL_NOGGINGS = true;
        /// <summary>
        /// Worker for one measuring line. It returns early unless currentP is a working point,
        /// walks neighbouring intersection pairs, and adds accepted pieces to neededNoggings
        /// through the bay manager. number grows by one per accepted piece. rowNumber grows at most
        /// once per call, on the first accepted piece. Any exception is swallowed, which leaves the
        /// counters as far as they got.
        /// </summary>
        public static void TryAddNogging(FrameDatumPlane datumPlane, FramePolygon framePolygon, double spacing, Document doc, NoggingInfo noggingInfo, XYZ neededCurveDirection, List<OrientedXYZBox> openingBoxes, List<OrientedXYZBox> openingBoxesRealHeight, CalculatedOutterProfile calculated, List<HorizontalFrameSegment> neededNoggings, double blockingB, XYZ arrayDirection, Plane tspPlane, XYZ maxMeasuringPoint, ref int number, TotalFrame frame, double minLengthOfNogging, FrameAsCurveModel frameCurveModel, CalculatedOutterProfile calculatedForCrossTopBottomToStudCheck, Curve intersectionLine, XYZ currentP, bool isHorizontalNoggings, bool tryToLengthenSidingIfLesThenHaftInterectsWithOpening, XYZ frameBottomToTopDirection, ref int rowNumber, ArrayNoggingsLimits arrayLimits = null, bool allowOnMaxPoint = false, TwoBoundingPlanes bouningRangeOfValidShorthenToStud = null, XYZ externalNoggingLeftToRightDirection = null)
        {
            try
            {
                // The configuration type is read once here and used later, when both ends sit on
                // plates, to tell siding and wood-log setups apart.
                var config = noggingInfo.GetConfigurationType(frame);
                // The loop below pairs each entry with the one after it, so this list is treated
                // as ordered along intersectionLine in neededCurveDirection.
                var intersections = calculated.GetIntersections(intersectionLine, true, neededCurveDirection, datumPlane);
                // Coinciding points from two profile segments would otherwise form a zero-length
                // pair; the cleanup keeps the element-backed entry of such a pair.
                RemoveDuplicateIntersections(intersections);
                // Toggled at the top of every while pass before it is read, so the first pass uses
                // false, the second true, and so on. Passes that end in continue also toggle it,
                // which shifts the alternating offset pattern.
                var alternating = true;
                // Guards rowNumber so that one call opens at most one new row, however many pieces
                // it accepts.
                var isNewRow = false;

                // The vector from currentP towards maxMeasuringPoint, taken on tspPlane, decides
                // whether this measuring point still lies on the array side of the limit.
                var currentPToArray = VectorUtils.GetVectorOnPlane(currentP, maxMeasuringPoint, tspPlane);
                // minArrayDirection only sets the side offsets of the bottom and top edge lines;
                // arrayDirection itself is still used for the working-point test and the
                // alternating shift.
                var minArrayDirection = arrayDirection;
                if (externalNoggingLeftToRightDirection != null)
                {
                    minArrayDirection = externalNoggingLeftToRightDirection;
                }

                // Only points whose vector equals arrayDirection are processed; a point exactly on
                // the max point (zero vector) counts only when allowOnMaxPoint is set. Any other
                // point leaves the output list and the counters untouched.
                var isWorkingPoint = currentPToArray.IsAlmostEqualTo(arrayDirection) || (allowOnMaxPoint && currentPToArray.IsAlmostEqualTo(XYZ.Zero));
                if (!isWorkingPoint)
                {
                    return;
                }


                // A long-bay manager is chosen when the nogging settings ask for bays on long
                // noggings; both managers are sized by the intersection count.
                var countBayManager = GetBayManager(noggingInfo, frame, intersections);

                // Stops one short of the end because every step reads intersections[i + 1]. With
                // fewer than two intersections no pair exists and control goes straight to the
                // final bay-manager call.
                for (var i = 0; i < intersections.Count - 1; i++)
                {

                    // current stays fixed for the whole while loop; only next can move further
                    // along the line when a piece is let through an opening.
                    var current = countBayManager.GetCurrent(intersections[i]);
                    // Set once a piece has been let past an opening-attached intersection, so the
                    // opening checks on the longer span use the openingBoxes list instead of the
                    // real-height boxes.
                    var missLastTakeNext = false;
                    // Every path leaves with break except the continue taken after
                    // LethThroughIfLessThenHalfIntersectsOpening, which retries the same current
                    // against a later next.
                    while (true)
                    {
                        // Evaluated before the pair is checked. It only decides whether an
                        // accepted piece goes into neededNoggings; number and rowNumber still
                        // advance for accepted pieces when it is false.
                        var needAddNogging = countBayManager.CheckBayCount(i);
                        alternating = !alternating;
                        try
                        {
                            // After i has been advanced by the let-through logic, i + 1 can run
                            // past the list end; the List indexer then throws and the catch below
                            // ends this pass.
                            var next = countBayManager.GetNext(intersections[i + 1]);

                            // First rejection test on the pair, using the frame polygon and the
                            // CrossTopBottomToStud setting; each rejection tells the bay manager
                            // through CurrentAndNextFormsInvalidSegment before leaving the while
                            // loop.
                            var isBetweenSegmentsValid = NoggingsUpdater.IsNoggingBetweenSegmentsValid(current, next, noggingInfo.CrossTopBottomToStud, framePolygon, doc, datumPlane);
                            if (!isBetweenSegmentsValid)
                            {
                                countBayManager.CurrentAndNextFormsInvalidSegment();
                                break;
                            }
                            // Builds the centre line and the two edge lines half blockingB to
                            // either side; on an alternating pass the lines are shifted one block
                            // width along arrayDirection.
                            GetNoggingLines(out var noggingCenterLine, out var noggingBottomLine, out var noggingTopLine, isHorizontalNoggings, datumPlane, noggingInfo, neededCurveDirection, blockingB, arrayDirection, alternating, current, next, currentP, externalNoggingLeftToRightDirection);

                            // A null centre line means the shifted line did not meet both end
                            // members, so the pair cannot hold a piece.
                            if (noggingCenterLine == null)
                            {
                                countBayManager.CurrentAndNextFormsInvalidSegment();
                                break;
                            }
                            // Only the centre line is turned to run in neededCurveDirection; the
                            // edge lines keep their current-to-next orientation.
                            CurveUtils.MakeCurveGoDirection(noggingCenterLine, neededCurveDirection);

                            // Second test against the frame curve model; its out flag is stored on
                            // the piece later as NoggingIsOnlyThroughOpening.
                            var miss = !NoggingsUpdater.IsNoggingBetweenSegmentsValid(frameCurveModel, noggingCenterLine, noggingBottomLine, doc, out var onlyThroughTheOpeningPortion);
                            if (miss)
                            {
                                countBayManager.CurrentAndNextFormsInvalidSegment();
                                break;
                            }

                            // miss is false on entry here, so the result depends only on the
                            // opening checks; see CheckOpeningIntersections for the horizontal
                            // versus vertical difference.
                            miss = CheckOpeningIntersections(doc, noggingInfo, openingBoxes, openingBoxesRealHeight, frame, noggingCenterLine, noggingBottomLine, missLastTakeNext, noggingTopLine, current, next, miss, tryToLengthenSidingIfLesThenHaftInterectsWithOpening);
                            if (miss)
                            {
                                countBayManager.CurrentAndNextFormsInvalidSegment();
                                break;
                            }

                            // When next belongs to an opening and the remaining siding width is
                            // large enough, this advances i and sets missLastTakeNext, so the next
                            // pass tries a longer piece from the same current to the following
                            // intersection.
                            if (LethThroughIfLessThenHalfIntersectsOpening(neededCurveDirection, openingBoxesRealHeight, minArrayDirection, frame, next, noggingBottomLine, noggingTopLine, tryToLengthenSidingIfLesThenHaftInterectsWithOpening, ref i, ref missLastTakeNext, frameCurveModel, intersections, isHorizontalNoggings, calculated))
                            {
                                continue;
                            }

                            // A piece shorter than minLengthOfNogging still passes when both ends
                            // lie on bottom or top plates.
                            var isMinLengthPass = IsMinLengthPass(minLengthOfNogging, noggingCenterLine, current, next);
                            
                            if (noggingCenterLine != null && isMinLengthPass && !miss)
                            {
                                // May replace current, next and the centre line through ref,
                                // moving plate ends onto nearby studs, so everything below (UIDs,
                                // angles, cut heights) uses the adjusted ends.
                                miss = CheckIfCanCross(datumPlane, noggingInfo, neededCurveDirection, frame, calculatedForCrossTopBottomToStudCheck, ref current, isHorizontalNoggings, frameBottomToTopDirection, ref next, ref noggingCenterLine, miss, bouningRangeOfValidShorthenToStud);

                                if (!miss)
                                {
                                    // The row counter moves only on the first accepted piece of
                                    // this call, even when a later piece is not added to the list.
                                    if (!isNewRow)
                                    {
                                        rowNumber++;
                                        isNewRow = true;
                                    }
                                    number++;

                                    // The piece records the UIDs of both end segments, so later
                                    // steps can find the members it spans.
                                    var t = new HorizontalFrameSegment(noggingCenterLine, number, FrameSide.Left)
                                    {
                                        LeftUID = current.Seg.UID,
                                        RightUID = next.Seg.UID,
                                        RowNumber = rowNumber,
                                    };
                                    // Stores null when no array limits were supplied.
                                    t.SetSetting("NoggingIsFromStartToEnd", arrayLimits?.LimitIsFromStartToEnd);
                                    t.SetSerializedSetting("NoggingIsOnlyThroughOpening", onlyThroughTheOpeningPortion);
                                    // The bay manager adds the piece itself; the angle and cut
                                    // data set below still reach it because the same object is
                                    // filled in after being added.
                                    if (needAddNogging)
                                    {
                                        countBayManager.AddNogging(neededNoggings, t);
                                    }

                                    // Start and end angles are first measured against each end
                                    // member's curve and copied to both the top and bottom fields;
                                    // the cut-height step below may later replace the bottom or
                                    // top value of either end on its own.
                                    t.StartAngleTop = GetAngle(neededCurveDirection, current.C, frameBottomToTopDirection, datumPlane.Normal, noggingInfo.RotateBySlope, noggingInfo.StudsType, out var not1);
                                    t.StartAngleBottom = t.StartAngleTop;
                                    t.EndAngleTop = GetAngle(neededCurveDirection, next.C, frameBottomToTopDirection, datumPlane.Normal, noggingInfo.RotateBySlope, noggingInfo.StudsType, out not1);
                                    t.EndAngleBottom = t.EndAngleTop;
                                    t.spacing = spacing;
                                    // Vertical noggings measure their angles from the frame's
                                    // left-to-right direction and take rotate-by-slope from the
                                    // bottom or top plate setting of each end, while horizontal
                                    // ones use neededCurveDirection and the nogging's own
                                    // RotateBySlope.
                                    if (StudTypeUtilities.IsVerticalNogging(noggingInfo.StudsType))
                                    {
                                        t.Angles.StartAngle = GetAngle(frame.CommonWallFrameInfo.FrameV.LeftToRight, current.C, frameBottomToTopDirection, datumPlane.Normal, GetVerticalNoggingRotateBySlope(current, frame), noggingInfo.StudsType, out t.Angles.StartAngleOnZPlane);
                                        t.Angles.EndAngle = GetAngle(frame.CommonWallFrameInfo.FrameV.LeftToRight, next.C, frameBottomToTopDirection, datumPlane.Normal, GetVerticalNoggingRotateBySlope(next, frame), noggingInfo.StudsType, out t.Angles.EndAngleOnZPlane);

                                    }
                                    else
                                    {
                                        t.Angles.StartAngle = GetAngle(neededCurveDirection, current.C, frameBottomToTopDirection, datumPlane.Normal, noggingInfo.RotateBySlope, noggingInfo.StudsType, out t.Angles.StartAngleOnZPlane);
                                        t.Angles.EndAngle = GetAngle(neededCurveDirection, next.C, frameBottomToTopDirection, datumPlane.Normal, noggingInfo.RotateBySlope, noggingInfo.StudsType, out t.Angles.EndAngleOnZPlane);

                                    }


                                    // Replaces the on-Z-plane angles that GetAngle wrote through
                                    // its out parameters just above, so these two lines decide the
                                    // final values.
                                    t.Angles.StartAngleOnZPlane = BeamCreator.GetSlopeOnZPlaneFromPerpendicularV1(VectorUtils.GetVectorOfCurve(current.C), neededCurveDirection);
                                    t.Angles.EndAngleOnZPlane = BeamCreator.GetSlopeOnZPlaneFromPerpendicularV1(VectorUtils.GetVectorOfCurve(next.C), neededCurveDirection);
                                    // Rim angles are the ground slopes of the two end member
                                    // curves, taken separately for start and end.
                                    t.StartRimAngleWithGround = AngleUtils.SlopeAngle(current.C);
                                    t.EndRimAngleWithGround = AngleUtils.SlopeAngle(next.C);

                                    // T angles are measured from each end member's direction
                                    // against the datum plane.
                                    t.StartTAngle = BeamCreator.GetAnglePerpendicularyWithGround(datumPlane, VectorUtils.GetVectorOfCurve(current.C));
                                    t.EndTAngle = BeamCreator.GetAnglePerpendicularyWithGround(datumPlane, VectorUtils.GetVectorOfCurve(next.C));

                                    // Marks each end whose segment is tagged as a split element on
                                    // a sloped frame split vertically. An exception here only
                                    // leaves the marks unset; the piece is still kept.
                                    try
                                    {
                                        if (current.Seg.TMP_TAG == GLOBAL_PARAMETERS.IsSplittingElementOnSlopedFrameSplitVertically)
                                        {
                                            t.SetSerializedSetting(GLOBAL_PARAMETERS.IsSplittingElementOnSlopedFrameSplitVerticallyStart, true);
                                        }
                                        if (next.Seg.TMP_TAG == GLOBAL_PARAMETERS.IsSplittingElementOnSlopedFrameSplitVertically)
                                        {
                                            t.SetSerializedSetting(GLOBAL_PARAMETERS.IsSplittingElementOnSlopedFrameSplitVerticallyEnd, true);
                                        }

                                    }
                                    catch (Exception e)
                                    {

                                    }

                                    // The curve planes of the end members are handed on so that
                                    // the piece can be extended to them at each end.
                                    t.LeftLengthen = current.CurvePlane;
                                    t.RightLengthen = next.CurvePlane;

                                    // Only element-backed ends get a join target and flange width;
                                    // a failure while reading them leaves those fields unset and
                                    // does not drop the piece.
                                    if (current.HasElement)
                                    {
                                        try
                                        {
                                            t.JoinsToOnStart = current.ElementUsedToGenerateCurve as FamilyInstance;
                                            t.StartFlange = FramingBeamUtils.GetB(current.ElementUsedToGenerateCurve);
                                        }
                                        catch (Exception ex)
                                        {
                                        }
                                    }
                                    if (next.HasElement)
                                    {
                                        try
                                        {
                                            t.JoinsToOnEnd = next.ElementUsedToGenerateCurve as FamilyInstance;
                                            t.endFlange = FramingBeamUtils.GetB(next.ElementUsedToGenerateCurve);
                                        }
                                        catch (Exception e)
                                        {
                                        }
                                    }

                                    // GetNoggingLines fills the edge lines together with the
                                    // centre line, so this is false only when the plane push gave
                                    // no curve for an edge.
                                    var isCutNogging = noggingBottomLine != null && noggingTopLine != null;
                                    // When both ends are on openings, the cut step is skipped
                                    // unless both belong to the same opening; in that case
                                    // isEqualOpeningUID lets the cut run even at opening-attached
                                    // ends.
                                    var onlyLimitedToOpeningsNoggings = current.HasOpeningAttached() && next.HasOpeningAttached();
                                    var isEqualOpeningUID = false;
                                    if (onlyLimitedToOpeningsNoggings && current.IsEqualOpenings(next))
                                    {
                                        onlyLimitedToOpeningsNoggings = false;
                                        isEqualOpeningUID = true;
                                    }

                                    isCutNogging = isCutNogging && !onlyLimitedToOpeningsNoggings;

                                    if (isCutNogging)
                                    {
                                        // The edge lines are made unbound so their intersections
                                        // with the end member curves are found even beyond the
                                        // piece length; the same curve objects are later passed to
                                        // CalculateCutHeightAndAngles.
                                        noggingBottomLine.MakeUnbound();
                                        noggingTopLine.MakeUnbound();



                                        // A null intersection means that edge of the block does
                                        // not meet the end member, which is the case that needs a
                                        // cut height and angle at that corner.
                                        var bottomInterectPointOnBottomOfWood = IntersectionUtils.GetIntersectPointFirst(current.C, noggingBottomLine);
                                        var bottomInterectPointOnBottomOfWood1 = IntersectionUtils.GetIntersectPointFirst(next.C, noggingBottomLine);

                                        var topInterectPointOnBottomOfWood = IntersectionUtils.GetIntersectPointFirst(current.C, noggingTopLine);
                                        var topInterectPointOnBottomOfWood1 = IntersectionUtils.GetIntersectPointFirst(next.C, noggingTopLine);

                                        // If we have intersecting points on corners of vertical studs we set them to null.
                                        if (bottomInterectPointOnBottomOfWood != null && (bottomInterectPointOnBottomOfWood.IsTwoPointsEqual(CurveUtils.GetEndPoint(current.C, 0)) || bottomInterectPointOnBottomOfWood.IsTwoPointsEqual(CurveUtils.GetEndPoint(current.C, 1))))
                                        {
                                            bottomInterectPointOnBottomOfWood = null;
                                        }
                                        if (bottomInterectPointOnBottomOfWood1 != null && (bottomInterectPointOnBottomOfWood1.IsTwoPointsEqual(CurveUtils.GetEndPoint(next.C, 0)) || bottomInterectPointOnBottomOfWood1.IsTwoPointsEqual(CurveUtils.GetEndPoint(next.C, 1))))
                                        {
                                            bottomInterectPointOnBottomOfWood1 = null;
                                        }
                                        if (topInterectPointOnBottomOfWood != null && (topInterectPointOnBottomOfWood.IsTwoPointsEqual(CurveUtils.GetEndPoint(current.C, 0)) || topInterectPointOnBottomOfWood.IsTwoPointsEqual(CurveUtils.GetEndPoint(current.C, 1))))
                                        {
                                            topInterectPointOnBottomOfWood = null;
                                        }
                                        if (topInterectPointOnBottomOfWood1 != null && (topInterectPointOnBottomOfWood1.IsTwoPointsEqual(CurveUtils.GetEndPoint(next.C, 0)) || topInterectPointOnBottomOfWood1.IsTwoPointsEqual(CurveUtils.GetEndPoint(next.C, 1))))
                                        {
                                            topInterectPointOnBottomOfWood1 = null;
                                        }

                                        // For plate-to-plate pieces outside siding, XYZ.Zero
                                        // serves only as a non-null marker so the corner cut below
                                        // is skipped. Wood-log frames with CutLogEnds enabled keep
                                        // the nulls and are cut.
                                        if (bottomInterectPointOnBottomOfWood == null && bottomInterectPointOnBottomOfWood1 == null && (current.Seg.IsBottomOrTopPlate() && next.Seg.IsBottomOrTopPlate() && !ConfigurationTypeUtils.IsSidingNoggings(config, noggingInfo.StudsType)))
                                        {
                                            if (!(config == ConfigurationType.WoodLog && frame.CommonWallFrameInfo.ToolsSettings.CutLogEnds))
                                            {
                                                bottomInterectPointOnBottomOfWood = XYZ.Zero;
                                                bottomInterectPointOnBottomOfWood1 = XYZ.Zero;

                                            }
                                        }

                                        if (topInterectPointOnBottomOfWood == null && topInterectPointOnBottomOfWood1 == null && (current.Seg.IsBottomOrTopPlate() && next.Seg.IsBottomOrTopPlate() && !ConfigurationTypeUtils.IsSidingNoggings(config, noggingInfo.StudsType)))
                                        {
                                            if (!(config == ConfigurationType.WoodLog && frame.CommonWallFrameInfo.ToolsSettings.CutLogEnds))
                                            {
                                                topInterectPointOnBottomOfWood = XYZ.Zero;
                                                topInterectPointOnBottomOfWood1 = XYZ.Zero;
                                            }

                                        }

                                        // Corner cuts are computed only at ends not attached to an
                                        // opening, unless the end is a sloped header or sill or
                                        // both ends share one opening. The results are written
                                        // through ref into the cut height and the matching angle
                                        // field.
                                        if (bottomInterectPointOnBottomOfWood == null && (!current.HasOpeningAttached() || current.Seg.TMP_TAG == "SlopedHeaderSill" || isEqualOpeningUID))
                                        {
                                            var tmpPoint = CalculateCutHeightAndAngles(doc, current, CurveUtils.GetEndPoint(noggingCenterLine, 0), ref t.CutStartHeight, ref t.StartAngleBottom, calculated, current.Seg.IsBottomOrTopPlate(), noggingBottomLine, noggingCenterLine, current.C as Line, frame, frameBottomToTopDirection, neededCurveDirection, minArrayDirection, current.Seg.TMP_TAG, blockingB, noggingInfo.RotateBySlope, noggingInfo.StudsType, current.Seg.TMP_TAG == "SlopedHeaderSill", current.HasOpeningAttached());
                                            if (tmpPoint != null)
                                            {
                                                t.ProfileCurve.Curve.StartPoint = new ZenveFen.Revit.Extentions.Serialization.XYZ(tmpPoint);
                                            }
                                        }

                                        if (bottomInterectPointOnBottomOfWood1 == null && (!next.HasOpeningAttached() || next.Seg.TMP_TAG == "SlopedHeaderSill" || isEqualOpeningUID))
                                        {
                                            var tmpPoint = CalculateCutHeightAndAngles(doc, next, CurveUtils.GetEndPoint(noggingCenterLine, 1), ref t.cutEndHeight, ref t.EndAngleBottom, calculated, next.Seg.IsBottomOrTopPlate(), noggingBottomLine, noggingCenterLine, next.C as Line, frame, frameBottomToTopDirection, neededCurveDirection, minArrayDirection, next.Seg.TMP_TAG, blockingB, noggingInfo.RotateBySlope, noggingInfo.StudsType, next.Seg.TMP_TAG == "SlopedHeaderSill", next.HasOpeningAttached());
                                            
                                            if (tmpPoint != null)
                                            {
                                                t.ProfileCurve.Curve.EndPoint = new ZenveFen.Revit.Extentions.Serialization.XYZ(tmpPoint);
                                            }

                                        }

                                        // Shares CutStartHeight with the bottom-edge call above,
                                        // so when both corners of the start are cut, the top-edge
                                        // value is the one that remains; the angles go to separate
                                        // top and bottom fields.
                                        if (topInterectPointOnBottomOfWood == null && (!current.HasOpeningAttached() || current.Seg.TMP_TAG == "SlopedHeaderSill" || isEqualOpeningUID))
                                        {
                                            var tmpPoint = CalculateCutHeightAndAngles(doc, current, CurveUtils.GetEndPoint(noggingCenterLine, 0), ref t.CutStartHeight, ref t.StartAngleTop, calculated, current.Seg.IsBottomOrTopPlate(), noggingTopLine, noggingCenterLine, current.C as Line, frame, frameBottomToTopDirection, neededCurveDirection, minArrayDirection, current.Seg.TMP_TAG, blockingB, noggingInfo.RotateBySlope, noggingInfo.StudsType, current.Seg.TMP_TAG == "SlopedHeaderSill", current.HasOpeningAttached());
                                            if (tmpPoint != null)
                                            {
                                                t.ProfileCurve.Curve.StartPoint = new ZenveFen.Revit.Extentions.Serialization.XYZ(tmpPoint);
                                            }

                                        }

                                        if (topInterectPointOnBottomOfWood1 == null && (!next.HasOpeningAttached() || next.Seg.TMP_TAG == "SlopedHeaderSill" || isEqualOpeningUID))
                                        {
                                            var tmpPoint = CalculateCutHeightAndAngles(doc, next, CurveUtils.GetEndPoint(noggingCenterLine, 1), ref t.cutEndHeight, ref t.EndAngleTop, calculated, next.Seg.IsBottomOrTopPlate(), noggingTopLine, noggingCenterLine, next.C as Line, frame, frameBottomToTopDirection, neededCurveDirection, minArrayDirection, next.Seg.TMP_TAG, blockingB, noggingInfo.RotateBySlope, noggingInfo.StudsType, next.Seg.TMP_TAG == "SlopedHeaderSill", next.HasOpeningAttached());
                                            if (tmpPoint != null)
                                            {
                                                t.ProfileCurve.Curve.EndPoint = new ZenveFen.Revit.Extentions.Serialization.XYZ(tmpPoint);
                                            }

                                        }
                                    }
                                }
                                else
                                {
                                    // Reached when the piece is too short or the plate-crossing
                                    // check reports a miss; the pair is reported as invalid, just
                                    // as with the earlier rejections.
                                    countBayManager.CurrentAndNextFormsInvalidSegment();
                                }
                            }

                            // One pass handles one pair; only the continue above lets the same
                            // current be tried again.
                            break;
                        }
                        catch (Exception e)
                        {
                            // Any exception inside a pass drops that pair only; the for loop moves
                            // on to the next i.
                            break;
                        }
                    }

                }

                // Lets the bay manager finish the row once all pairs are processed; its returned
                // list is assigned to the local neededNoggings parameter.
                neededNoggings = countBayManager.OnOneRowOfIntersectionsProcessed(neededNoggings);
            }
            catch (Exception e)
            {

            }
            
        }

        /// <summary>
        /// Returns the long-bay variant when the nogging settings ask for bays on long noggings,
        /// otherwise the plain manager; both are used through the BayCountManager type.
        /// </summary>
        private static BayCountManager GetBayManager(NoggingInfo noggingInfo, TotalFrame frame, List<CurveAndSegmentInfo> intersections)
        {
            if (LongBayCountManager.UseBaysForLongNoggings(noggingInfo))
            {
                var longBayCountManager = new LongBayCountManager(frame, noggingInfo, intersections.Count);
                return longBayCountManager;
            }
            else
            {
                var bayCountManager = new BayCountManager(frame, noggingInfo, intersections.Count);
                return bayCountManager;
            }
        }

        /// <summary>
        /// Returns true when the piece must be dropped because of openings.
        /// CenterIntersectsOpeningBoxes may already set the flag through ref; for horizontal
        /// noggings a centre line through a real-height opening is dropped even when an edge line
        /// cleared it, unless the piece was already let through from the previous intersection.
        /// </summary>
        private static bool CheckOpeningIntersections(Document doc, NoggingInfo noggingInfo, List<OrientedXYZBox> openingBoxes, List<OrientedXYZBox> openingBoxesRealHeight, TotalFrame frame, Curve noggingCenterLine, Curve noggingBottomLine, bool missLastTakeNext, Curve noggingTopLine, CurveAndSegmentInfo current, CurveAndSegmentInfo next, bool skip, bool tryToLengthenSidingIfLesThenHaftInterectsWithOpening)
        {
            var centerIntersectsOpeningBoxes = CenterIntersectsOpeningBoxes(doc, openingBoxes, openingBoxesRealHeight, noggingCenterLine, noggingBottomLine, missLastTakeNext, noggingTopLine, current, next, ref skip, frame.CommonWallFrameInfo.FrameV, tryToLengthenSidingIfLesThenHaftInterectsWithOpening, StudTypeUtilities.IsVerticalNogging(noggingInfo.StudsType), noggingInfo);
            // Only the case where the centre hit an opening but the edge checks cleared skip is
            // handled here; vertical noggings keep the cleared result.
            if (centerIntersectsOpeningBoxes && !skip && !missLastTakeNext)
            {
                if (!StudTypeUtilities.IsVerticalNogging(noggingInfo.StudsType) || skip)
                {
                    skip = true;
                }
            }

            return skip;
        }

        /// <summary>
        /// Walks from the end and compares each point with the previous one. When two points
        /// coincide, the one backed by an element is kept. An element-less entry before an
        /// element-backed one is removed at once, including at index 0 when i = 1.
        /// </summary>
        private static void RemoveDuplicateIntersections(List<CurveAndSegmentInfo> intersections)
        {
            try
            {
                // Walking downward keeps the loop safe after a removal: removing at i or at i - 1
                // only shifts entries that have already been visited. Pairs where both entries or
                // neither are element-backed are both kept, and only neighbouring entries are
                // compared.
                for (int i = intersections.Count - 1; i > 0; i--)
                {
                    if (intersections[i].Point.IsTwoPointsEqual(intersections[i - 1].Point))
                    {
                        if (!intersections[i].HasElement && intersections[i - 1].HasElement)
                        {
                            intersections.RemoveAt(i);
                        }
                        else if (intersections[i].HasElement && !intersections[i - 1].HasElement)
                        {
                            intersections.RemoveAt(i - 1);
                        }
                    }
                }
            }
            catch (Exception e)
            {
            }
        }

        /// <summary>
        /// Gives the frame's bottom or top rotate-by-slope setting for an end on a plate. Any other
        /// end, a null end or segment, or a null frame gives false.
        /// </summary>
        private static bool GetVerticalNoggingRotateBySlope(CurveAndSegmentInfo startOrEndSegment, TotalFrame frame)
        {
            if (startOrEndSegment == null)
            {
                return false;
            }

            if (startOrEndSegment.Seg?.IsBottomOrTopPlate() == true)
            {
                if (frame != null)
                {
                    if (startOrEndSegment.Seg.IsBottomPlate())
                    {
                        return frame.IsBottomRotateBySlope();
                    }
                    else
                    {
                        return frame.IsTopRotateBySlope();
                    }
                    
                }
            }

            return false;
        }

        /// <summary>
        /// Returns the miss flag, possibly set to true, and may move current, next and the centre
        /// line through ref. The first block shortens plate ends to studs when crossing from plates
        /// to studs is not allowed. The second enforces the valid bounding range when diagonal
        /// placement is enabled.
        /// </summary>
        private static bool CheckIfCanCross(FrameDatumPlane datumPlane, NoggingInfo noggingInfo, XYZ neededCurveDirection, TotalFrame totalWallFrame, CalculatedOutterProfile calculatedForCrossTopBottomToStudCheck, ref CurveAndSegmentInfo current, bool isHorizontalNoggings, XYZ frameBottomToTopDirection, ref CurveAndSegmentInfo next, ref Curve noggingCenterLine, bool miss, TwoBoundingPlanes bouningRangeOfValidShorthenToStud)
        {

            // Runs only when crossing is not allowed and a profile for the check was supplied; any
            // exception inside leaves the ends as they were before the step that failed.
            if (!noggingInfo.CrossTopBottomToStud && calculatedForCrossTopBottomToStudCheck != null)
            {
                try
                {
                    // At least one end must be on a bottom or top plate; stud-to-stud pieces are
                    // left alone.
                    var isCornerCrossTopBottomPlates = current.Seg.IsBottomOrTopPlate() || next.Seg.IsBottomOrTopPlate();
                    if (isCornerCrossTopBottomPlates)
                    {
                        var canCross = true;
                        if (current.Seg.IsBottomOrTopPlate())
                        {
                            // A plate parallel to the wall's start-to-end direction blocks the
                            // shortening. So does one whose cross product with that direction is
                            // zero or lies along bottom-to-top; this applies to each plate end
                            // separately.
                            if (VectorUtils.IsVectorsEqualAnySide(current.Seg.CurveOfProfile.GetVector(), totalWallFrame.CommonWallFrameInfo.StartToEndDirection.GetXYZ()))
                            {
                                canCross = false;
                            }
                            var topPlatePerpendicularToWood = current.Seg.CurveOfProfile.GetVector().CrossProduct(totalWallFrame.CommonWallFrameInfo.StartToEndDirection.GetXYZ()).Normalize();
                            if (VectorUtils.IsVectorsEqualAnySide(topPlatePerpendicularToWood, XYZ.Zero) || VectorUtils.IsVectorsEqualAnySide(topPlatePerpendicularToWood, frameBottomToTopDirection))
                            {
                                canCross = false;

                            }
                        }

                        if (next.Seg.IsBottomOrTopPlate())
                        {
                            if (VectorUtils.IsVectorsEqualAnySide(next.Seg.CurveOfProfile.GetVector(), totalWallFrame.CommonWallFrameInfo.StartToEndDirection.GetXYZ()))
                            {
                                canCross = false;
                            }
                            var topPlatePerpendicularToWood = next.Seg.CurveOfProfile.GetVector().CrossProduct(totalWallFrame.CommonWallFrameInfo.StartToEndDirection.GetXYZ()).Normalize();
                            if (VectorUtils.IsVectorsEqualAnySide(topPlatePerpendicularToWood, XYZ.Zero) || VectorUtils.IsVectorsEqualAnySide(topPlatePerpendicularToWood, frameBottomToTopDirection))
                            {
                                canCross = false;

                            }
                        }

                        if (canCross)
                        {
                            // The centre line is intersected with the check profile to get the
                            // stud candidates that the ends can move to.
                            var pra = calculatedForCrossTopBottomToStudCheck.GetIntersections(noggingCenterLine, true, neededCurveDirection, datumPlane);

                            // If shortening one end lands it on the other end's point, the piece
                            // would have zero length, so it is marked as a miss; the check runs
                            // after each of the two moves.
                            current = SchortenToStud(current, pra, bouningRangeOfValidShorthenToStud);
                            if (next.Point.IsAlmostEqualTo(current.Point))
                            {
                                miss = true;
                            }
                            next = SchortenToStud(next, pra, bouningRangeOfValidShorthenToStud);
                            if (next.Point.IsAlmostEqualTo(current.Point))
                            {
                                miss = true;
                            }

                            // The centre line is rebuilt between the possibly moved end points and
                            // turned back to neededCurveDirection.
                            noggingCenterLine = datumPlane.PushCurveOnPlane(LineUtils.NewLineBound(current.Point, next.Point), isHorizontalNoggings);
                            noggingCenterLine = noggingCenterLine.MakeCurveGoDirection(neededCurveDirection);
                        }
                    }
                }
                catch (Exception e)
                {
                }
            }


            try
            {
                // Do min max only if we cut the stud
                var cutTheStud = noggingInfo.DiagonalSettings.PlacementType != DiagonalNoggingPlacementType.None;
                // With short noggings enabled, a piece is dropped (true is returned) when both
                // ends lie outside the bounds. It is also dropped when one end is outside and the
                // other is outside the bounds widened by the fixed tolerance.
                if (cutTheStud && bouningRangeOfValidShorthenToStud != null && noggingInfo.UseShortNoggings)
                {
                    var besideCurrent = !bouningRangeOfValidShorthenToStud.IsPointBetweenBounds(current.Point, true);
                    var besideEnd = !bouningRangeOfValidShorthenToStud.IsPointBetweenBounds(next.Point, true);
                    if (besideCurrent && besideEnd)
                    {
                        return true;
                    }
                    if (besideCurrent && !besideEnd)
                    {
                        // z calutuation perhaps is off positioning some study in the middle of the frame and skipping them becausr of this min/max placement rule
                        if (!bouningRangeOfValidShorthenToStud.IsPointBetweenBoundsWithTolerance(next.Point, 0.0492125984, true))
                        {
                            return true;
                        }
                    }
                    if (besideEnd && !besideCurrent)
                    {
                        if (!bouningRangeOfValidShorthenToStud.IsPointBetweenBoundsWithTolerance(current.Point, 0.0492125984, true))
                        {
                            return true;
                        }
                    }
                }

                // Do min max only if we cut the stud but istead of skipping it - lengthen it a bit
                if (cutTheStud && bouningRangeOfValidShorthenToStud != null && !noggingInfo.UseShortNoggings)
                {
                    // Without short noggings, any end outside the tolerance band is moved onto the
                    // nearest stud inside the bounds instead of dropping the piece. The narrower
                    // negative-tolerance test decides which ends actually move.
                    if (!bouningRangeOfValidShorthenToStud.IsPointBetweenBoundsWithTolerance(current.Point, 0.0492125984, true) || !bouningRangeOfValidShorthenToStud.IsPointBetweenBoundsWithTolerance(next.Point, 0.0492125984, true))
                    {
                        // calculatedForCrossTopBottomToStudCheck is used here without a null test;
                        // an exception from this block is swallowed and the current miss value is
                        // returned.
                        var pra = calculatedForCrossTopBottomToStudCheck.GetIntersections(noggingCenterLine, true, neededCurveDirection, datumPlane);

                        if (!bouningRangeOfValidShorthenToStud.IsPointBetweenBoundsWithTolerance(current.Point, -0.0492125984, true))
                        {
                            current = SchortenToStud(current, pra, bouningRangeOfValidShorthenToStud, true);
                        }

                        if (!bouningRangeOfValidShorthenToStud.IsPointBetweenBoundsWithTolerance(next.Point, -0.0492125984, true))
                        {
                            next = SchortenToStud(next, pra, bouningRangeOfValidShorthenToStud, true);
                        }

                        noggingCenterLine = datumPlane.PushCurveOnPlane(LineUtils.NewLineBound(current.Point, next.Point), isHorizontalNoggings);
                        noggingCenterLine = noggingCenterLine.MakeCurveGoDirection(neededCurveDirection);
                    }
                }
            }
            catch
            {
            }

            return miss;
        }

        /// <summary>
        /// Strictly longer than the minimum passes, so a piece exactly at minLengthOfNogging fails
        /// unless both ends lie on plates; an exception while reading the segments keeps the length
        /// result.
        /// </summary>
        private static bool IsMinLengthPass(double minLengthOfNogging, Curve noggingCenterLine, CurveAndSegmentInfo current, CurveAndSegmentInfo next)
        {
            var isMinLengthPass = noggingCenterLine.Length > minLengthOfNogging;

            try
            {
                if (!isMinLengthPass)
                {
                    isMinLengthPass = current.Seg.IsBottomOrTopPlate() && next.Seg.IsBottomOrTopPlate();

                }
            }
            catch
            {
            }

            return isMinLengthPass;
        }


        /// <summary>
        /// Decides whether the piece should skip over next, an opening-attached member, and run on
        /// to the following intersection. On true it has already advanced i and set
        /// missLastTakeNext for the caller's continue. Exceptions give false.
        /// </summary>
        private static bool LethThroughIfLessThenHalfIntersectsOpening(XYZ neededCurveDirection,
            List<OrientedXYZBox> openingBoxesRealHeight, XYZ arrayDirection, TotalFrame totalWallFrame,
            CurveAndSegmentInfo next, Curve noggingBottomLine, Curve noggingTopLine, bool tryToLengthenSidingIfLesThenHaftInterectsWithOpening,
            ref int i, ref bool missLastTakeNext, FrameAsCurveModel frameCurveModel, List<CurveAndSegmentInfo> intersections, bool isHorizontalNoggings, CalculatedOutterProfile calculated)
        {
            try
            {
                // Applies only when next is attached to an opening and the lengthen-siding option
                // is on; otherwise the piece ends at next as usual.
                if (next.HasOpeningAttached() && tryToLengthenSidingIfLesThenHaftInterectsWithOpening)
                {
                    var topIntersection = false;
                    var botIntersection = false;

                    // A null intersection means that edge of the block misses next's member.
                    var bottomInterectPointOnBottomOfWood = IntersectionUtils.GetIntersectPointFirst(next.C, noggingBottomLine);
                    var topInterectPointOnBottomOfWood = IntersectionUtils.GetIntersectPointFirst(next.C, noggingTopLine);
                    // A missing intersection still counts as a hit when the edge's start point,
                    // projected onto a plane normal to neededCurveDirection, lies within
                    // NOGGING_BOTTOM_TOP_OVERLAP_DELTA of next's curve start.
                    if (bottomInterectPointOnBottomOfWood == null)
                    {
                        botIntersection = true;
                        if (Abs(next, noggingBottomLine, neededCurveDirection) < GLOBAL_SETTINGS.NOGGING_BOTTOM_TOP_OVERLAP_DELTA)
                        {

                            botIntersection = false;
                        }
                    }
                    if (topInterectPointOnBottomOfWood == null)
                    {
                        topIntersection = true;
                        if (Abs(next, noggingTopLine, neededCurveDirection) < GLOBAL_SETTINGS.NOGGING_BOTTOM_TOP_OVERLAP_DELTA)
                        {
                            topIntersection = false;
                        }

                    }

                    // A member that is neither along the frame's left-to-right nor its
                    // bottom-to-top direction is treated as skewed, and then the side of the
                    // overhang also matters.
                    var isVerticalOnZPlane = false;
                    if (botIntersection | topIntersection)
                    {
                        var v = VectorUtils.GetVectorOfCurve(next.C);
                        isVerticalOnZPlane = !VectorUtils.IsVectorsEqualAnySide(totalWallFrame.CommonWallFrameInfo.FrameV.LeftToRight, v) &&
                                      !VectorUtils.IsVectorsEqualAnySide(totalWallFrame.CommonWallFrameInfo.FrameV.BottomToTop, v);
                    }

                    if (botIntersection | topIntersection)
                    {
                        // The box is matched by next's opening UID in the real-height list; no
                        // match, or a box marked as a gap, means no let-through.
                        OrientedXYZBox curentBox = null;
                        try
                        {
                            curentBox = openingBoxesRealHeight.Find(x => x.OpeningUID == next.OpeningUid);

                        }
                        catch
                        {

                        }

                        // Gap boxes are excluded, so let-through is only considered for real
                        // openings.
                        if (curentBox != null && !curentBox.IsGap)
                        {
                            Tuple<double, XYZ> delta;
                            if (topIntersection)
                            {
                                // The overhang is measured perpendicular to both arrayDirection
                                // and the piece direction. The top edge is checked first, and the
                                // first edge that qualifies returns.
                                delta = OrientedXYZBox.GetDeltaBetweenBoxAndCurve(noggingTopLine, curentBox, arrayDirection.CrossProduct(neededCurveDirection));
                                // The overhang must be at least the
                                // SplitSidingIfRemainingWidthLessThen setting, and the segment
                                // onward must not cross a joined opening's middle box or run into
                                // a sloped header or sill of the same opening.
                                if (delta.Item1 >= totalWallFrame.CommonWallFrameInfo.ToolsSettings
                                    .SplitSidingIfRemainingWidthLessThen &&
                                    !IsPassedThroughtLineIntersectingJoinedOpening(next, i, frameCurveModel, intersections,
                                        calculated))
                                {
                                    // For a skewed member the overhang must point upward, or
                                    // towards left-to-right for vertical noggings; otherwise the
                                    // piece stops at next.
                                    var direction = totalWallFrame.CommonWallFrameInfo.FrameV.BottomToTop; 
                                    if (!isHorizontalNoggings)
                                    {
                                        direction = totalWallFrame.CommonWallFrameInfo.FrameV.LeftToRight;
                                    }

                                    // Members that are not skewed pass regardless of the overhang
                                    // direction.
                                    var passThrough = !isVerticalOnZPlane || isVerticalOnZPlane && VectorUtils.IsVectorPointingToSide(delta.Item2, direction);

                                    if (passThrough)
                                    {
                                        // Advancing i here also shifts the caller's for loop, so
                                        // the skipped intersection is never used as a start of its
                                        // own piece.
                                        i++;
                                        missLastTakeNext = true;
                                        return true;
                                    }
                                }

                            }
                            // Mirrors the top-edge test with the directions negated, so a bottom
                            // overhang must point downward, or right-to-left for vertical
                            // noggings.
                            if (botIntersection)
                            {
                                delta = OrientedXYZBox.GetDeltaBetweenBoxAndCurve(noggingBottomLine, curentBox, arrayDirection.CrossProduct(neededCurveDirection));
                                if (delta.Item1 >= totalWallFrame.CommonWallFrameInfo.ToolsSettings
                                    .SplitSidingIfRemainingWidthLessThen &&
                                    !IsPassedThroughtLineIntersectingJoinedOpening(next, i, frameCurveModel, intersections,
                                        calculated))
                                {
                                    var direction = totalWallFrame.CommonWallFrameInfo.FrameV.BottomToTop.Negate();
                                    if (!isHorizontalNoggings)
                                    {
                                        direction = totalWallFrame.CommonWallFrameInfo.FrameV.LeftToRight.Negate();
                                    }
                                    var passThrough = !isVerticalOnZPlane || isVerticalOnZPlane && VectorUtils.IsVectorPointingToSide(delta.Item2, direction);
                                    if (passThrough)
                                    {
                                        i++;
                                        missLastTakeNext = true;
                                        return true;
                                    }
                                }
                            }
                        }
                    }
                }
            }
            catch (Exception e)
            {

            }

            return false;
        }

        /// <summary>
        /// True when the stretch from next to the intersection after it crosses a joined opening's
        /// middle protection box, or when next's opening has a sloped header or sill in the
        /// profile. If i + 2 is past the list end the indexer throws and false is returned.
        /// </summary>
        private static bool IsPassedThroughtLineIntersectingJoinedOpening(CurveAndSegmentInfo next, int i,
            FrameAsCurveModel frameCurveModel, List<CurveAndSegmentInfo> intersections,
            CalculatedOutterProfile calculated)
        {
            try
            {
                // intersections[i + 2] is the point the lengthened piece would reach after
                // skipping next.
                var lowerSegment = LineUtils.NewLineBound(next.Point, intersections[i + 2].Point);
                foreach (var item in frameCurveModel.ProtectionBoxesOpenings)
                {
                    // Only protection boxes carrying this fixed UID are tested.
                    if (item.OpeningUID == "--JoinedOpeningMiddleProtecttionBox--")
                    {
                        if (item.IsIntersecting(lowerSegment, true))
                        {
                            return true;
                        }
                    }
                }

                // A sloped header or sill on the same opening also blocks the let-through, even
                // when no protection box is crossed.
                var sawSillAngle = calculated.VerticalAndOpenings.Any(x =>
                    x.OpeningUid == next.OpeningUid && x.Seg.TMP_TAG == "SlopedHeaderSill");
                return sawSillAngle;
            }
            catch
            {

            }

            return false;
        }

        /// <summary>
        /// Returns whether the shortened centre line hit a real-height opening box, and sets skip
        /// through ref to say whether the piece should be dropped. The edge lines, the let-through
        /// state, shared openings and skewed end members can each clear or force skip afterwards.
        /// Exceptions leave both values as set so far.
        /// </summary>
        private static bool CenterIntersectsOpeningBoxes(Document doc, List<OrientedXYZBox> openingBoxes, List<OrientedXYZBox> openingBoxesRealHeight, Curve noggingCenterLine, Curve noggingBottomLine, bool missLastTakeNext,
            Curve noggingTopLine, CurveAndSegmentInfo current, CurveAndSegmentInfo next, ref bool skip, FrameVectorBase fv, bool tryToLengthenSidingIfLesThenHaftInterectsWithOpening, bool isVerticalNogging, NoggingInfo noggingInfo)
        {
            var skipped = false;
            try
            {
                // With no openingBoxes list nothing is tested, and both the result and skip stay
                // as they were.
                if (openingBoxes != null)
                {
                    // The centre line is trimmed at both ends so that touching a box at the
                    // piece's own ends does not count as a hit.
                    var tmpLine = ShorthenLineForOpeningItersectionChecking(noggingCenterLine, doc.Application);
                    if (openingBoxesRealHeight.Any(x => x.IsIntersecting(tmpLine, true)))
                    {
                        skip = true;
                        skipped = true;
                        // With the lengthen-siding option, a piece whose trimmed bottom or top
                        // edge stays clear of the boxes is kept; which box list is tested depends
                        // on whether the piece was let through from the previous intersection.
                        if (tryToLengthenSidingIfLesThenHaftInterectsWithOpening)
                        {
                            if (noggingBottomLine != null)
                            {
                                var tmpBottomLine = ShorthenLineForOpeningItersectionChecking(noggingBottomLine, doc.Application);
                                if (!missLastTakeNext)
                                {
                                    if (!openingBoxesRealHeight.Any(x => x.IsIntersecting(tmpBottomLine, true)))
                                    {
                                        skip = false;
                                    }
                                }
                                else if (!openingBoxes.Any(x => x.IsIntersecting(tmpBottomLine, true)))
                                {
                                    skip = false;
                                }
                            }

                            // The top edge is tested only when the bottom edge has not already
                            // cleared the piece.
                            if (noggingTopLine != null && skip)
                            {
                                var tmpTopLine = ShorthenLineForOpeningItersectionChecking(noggingTopLine, doc.Application);
                                if (!missLastTakeNext)
                                {
                                    if (!openingBoxesRealHeight.Any(x => x.IsIntersecting(tmpTopLine, true)))
                                    {
                                        skip = false;
                                    }
                                }
                                else if (!openingBoxes.Any(x => x.IsIntersecting(tmpTopLine, true)))
                                {
                                    skip = false;
                                }
                            }
                        }

                        // A let-through piece whose centre misses every box in the openingBoxes
                        // list is kept even if it crossed a real-height box.
                        if (missLastTakeNext && skip && !openingBoxes.Any(x => x.IsIntersecting(tmpLine, true)))
                        {
                            skip = false;
                        }

                        // Both ends on the same opening always forces a skip at this point,
                        // whatever the edge checks found.
                        if (current.IsEqualOpenings(next))
                        {
                            skip = true;
                        }


                        try
                        {
                            // When either end on an opening is skewed and the centre misses the
                            // openingBoxes list, the piece is kept and the hit itself is cleared.
                            // This runs last, so it overrides the same-opening rule above.
                            if (!string.IsNullOrWhiteSpace(current.OpeningUid) && !VectorUtils.IsVectorsEqualAnySide(fv.LeftToRight, VectorUtils.GetVectorOfCurve(current.C)) && !VectorUtils.IsVectorsEqualAnySide(fv.BottomToTop, VectorUtils.GetVectorOfCurve(current.C)) || !string.IsNullOrWhiteSpace(next.OpeningUid) && !VectorUtils.IsVectorsEqualAnySide(fv.LeftToRight, VectorUtils.GetVectorOfCurve(next.C)) && !VectorUtils.IsVectorsEqualAnySide(fv.BottomToTop, VectorUtils.GetVectorOfCurve(next.C)))
                            {
                                if (!openingBoxes.Any(x => x.IsIntersecting(tmpLine, true)))
                                {
                                    skip = false;
                                    skipped = false;
                                }
                            }
                        }
                        catch
                        {

                        }
                    }
                }
            }
            catch
            {

            }

            return skipped;
        }

        /// <summary>
        /// All three curves stay null when the alternating shift cannot be placed; otherwise all
        /// three are built. The bottom and top lines are offset by half blockingB against and along
        /// minArrayDirection. Example: blockingB 0.15 gives edges 0.075 on each side of the centre.
        /// </summary>
        private static void GetNoggingLines(out Curve noggingCenterLine, out Curve noggingBottomLine, out Curve noggingTopLine,
            bool isHorizontalNoggings, FrameDatumPlane datumPlane, NoggingInfo noggingInfo, XYZ neededCurveDirection, double blockingB, XYZ arrayDirection, bool alternating, CurveAndSegmentInfo current, CurveAndSegmentInfo next,
            XYZ currentP, XYZ externalNoggingLeftToRightDirection = null)
        {
            noggingCenterLine = null;
            noggingBottomLine = null;
            noggingTopLine = null;
            // An external left-to-right direction, when given, replaces arrayDirection for the
            // edge offsets only.
            var minArrayDirection = arrayDirection;
            if (externalNoggingLeftToRightDirection != null)
            {
                minArrayDirection = externalNoggingLeftToRightDirection;
            }

            // On alternating passes with the offset enabled, the piece moves one full block width
            // along arrayDirection from currentP and is placed where that shifted line meets both
            // end members.
            if (alternating && noggingInfo.UseAlternatingOffset)
            {
                var P = currentP + arrayDirection * blockingB;
                var alternatingLine = datumPlane.PushCurveOnPlane(LineUtils.NewLineUnbound(P, neededCurveDirection), isHorizontalNoggings);

                var currentAltered = IntersectionUtils.GetIntersectPointFirst(current.C, alternatingLine);
                // If the shifted line misses either end member, no lines are produced and the
                // caller marks the pair as invalid.
                if (currentAltered != null)
                {
                    var nextAltered = IntersectionUtils.GetIntersectPointFirst(next.C, alternatingLine);
                    if (nextAltered != null)
                    {
                        noggingCenterLine = datumPlane.PushCurveOnPlane(LineUtils.NewLineBound(currentAltered, nextAltered), isHorizontalNoggings);
                        noggingBottomLine = datumPlane.PushCurveOnPlane(LineUtils.NewLineBound(currentAltered + (minArrayDirection.Negate() * blockingB / 2), nextAltered + (minArrayDirection.Negate() * blockingB / 2)), isHorizontalNoggings);
                        noggingTopLine = datumPlane.PushCurveOnPlane(LineUtils.NewLineBound(currentAltered + (minArrayDirection * blockingB / 2), nextAltered + (minArrayDirection * blockingB / 2)), isHorizontalNoggings);
                    }
                }
            }
            else
            {
                // Without the shift, the lines run straight between the two intersection points.
                noggingCenterLine = datumPlane.PushCurveOnPlane(LineUtils.NewLineBound(current.Point, next.Point), isHorizontalNoggings);
                noggingBottomLine = datumPlane.PushCurveOnPlane(LineUtils.NewLineBound(current.Point + (minArrayDirection.Negate() * blockingB / 2), next.Point + (minArrayDirection.Negate() * blockingB / 2)), isHorizontalNoggings);
                noggingTopLine = datumPlane.PushCurveOnPlane(LineUtils.NewLineBound(current.Point + (minArrayDirection * blockingB / 2), next.Point + (minArrayDirection * blockingB / 2)), isHorizontalNoggings);
            }
        }
        /// <summary>
        /// Width of a block's side face. For siding configurations it is always the section's B
        /// value. Otherwise wall hosts use H, or B when Rotate90 is set, and other hosts use B, or
        /// H when Rotate90 is set. Any exception keeps B.
        /// </summary>
        public static double GetBolckingSideWidth(HostObject frameHost, FamilySymbol framingSymbol, NoggingInfo noggingInfo, ConfigurationType ct)
        {
            var studSize = FramingBeamUtils.GetB(framingSymbol);

            try
            {
                if (!ConfigurationTypeUtils.IsSidingConfiguration(ct))
                {
                    if (frameHost is Wall)
                    {
                        if (!noggingInfo.Rotate90)
                        {
                            studSize = FramingBeamUtils.GetH(framingSymbol);
                        }
                        else
                        {
                            studSize = FramingBeamUtils.GetB(framingSymbol);
                        }

                    }
                    else
                    {
                        if (noggingInfo.Rotate90)
                        {
                            studSize = FramingBeamUtils.GetH(framingSymbol);
                        }
                        else
                        {
                            studSize = FramingBeamUtils.GetB(framingSymbol);
                        }

                    }
                }
            }
            catch
            {

            }

            return studSize;
        }

        /// <summary>
        /// Counterpart of GetBolckingSideWidth for the top face, with the choices swapped: wall
        /// hosts use B, or H when Rotate90 is set, and other hosts use H, or B when Rotate90 is
        /// set. There is no siding exception here, and any exception keeps B.
        /// </summary>
        public static double GetBolckingTopWidth(HostObject frameHost, FamilySymbol framingSymbol, NoggingInfo noggingInfo)
        {
            var studSize = FramingBeamUtils.GetB(framingSymbol);

            try
            {
                if (frameHost is Wall)
                {
                    if (!noggingInfo.Rotate90)
                    {
                        studSize = FramingBeamUtils.GetB(framingSymbol);
                    }
                    else
                    {
                        studSize = FramingBeamUtils.GetH(framingSymbol);
                    }

                }
                else
                {
                    if (noggingInfo.Rotate90)
                    {
                        studSize = FramingBeamUtils.GetB(framingSymbol);
                    }
                    else
                    {
                        studSize = FramingBeamUtils.GetH(framingSymbol);
                    }

                }
            }
            catch
            {

            }

            return studSize;
        }

        /// <summary>
        /// Entry for one measuring point. It reads the direction and max point from arrayLimits,
        /// builds an unbound line through measuringPoint in neededCurveDirection, runs the worker,
        /// and returns the updated piece number. If arrayLimits is null the exception is swallowed
        /// and the incoming number is returned.
        /// </summary>
        public static int TryAddNogging(FrameDatumPlane datumPlane, FramePolygon framePolygon, double spacing, Document doc, NoggingInfo noggingInfo, XYZ neededCurveDirection, List<OrientedXYZBox> openingBoxes,
            List<OrientedXYZBox> openingBoxesRealHeight, CalculatedOutterProfile calculated, List<HorizontalFrameSegment> neededNoggings, double blockingB, ArrayNoggingsLimits arrayLimits, Plane tspPlane, XYZ measuringPoint, int number, TotalFrame frame, double minLengthOfNogging, FrameAsCurveModel frameCurveModel, CalculatedOutterProfile calculatedForCrossTopBottomToStudCheck, bool allowZeroSpacing,
            bool tryToLengthenSidingIfLesThenHaftInterectsWithOpening, XYZ frameBottomToTopDirection, ref int rowNumber, bool allowOnMaxPoint = false, TwoBoundingPlanes bouningRangeOfValidShorthenToStud = null)
        {
            // Vertical nogging stud types produce vertical pieces; every other type is treated as
            // horizontal, which also controls how curves are pushed onto the datum plane.
            var isHorizontalNoggings = !StudTypeUtilities.IsVerticalNogging(noggingInfo.StudsType);
            try
            {
                var arrayDirection = arrayLimits.ArrayDirection;
                var maxMeasuringPoint = arrayLimits.MaxPoint;
                var currentP = measuringPoint;
                var intersectionLine = datumPlane.PushCurveOnPlane(LineUtils.NewLineUnbound(currentP, neededCurveDirection), isHorizontalNoggings);
                // The number is passed by ref so that the worker's increments come back through
                // the return value, and rowNumber is passed on by ref to the caller.
                TryAddNogging(datumPlane, framePolygon, spacing,
                    doc, noggingInfo, neededCurveDirection, openingBoxes,
                    openingBoxesRealHeight, calculated, neededNoggings,
                    blockingB, arrayDirection, tspPlane,
                    maxMeasuringPoint, ref number, frame, minLengthOfNogging,
                    frameCurveModel, calculatedForCrossTopBottomToStudCheck,
                    intersectionLine, currentP, isHorizontalNoggings,
                    tryToLengthenSidingIfLesThenHaftInterectsWithOpening, frameBottomToTopDirection, ref rowNumber, arrayLimits, allowOnMaxPoint, bouningRangeOfValidShorthenToStud, arrayLimits.NoggingLeftToRightDirection);
            }
            catch (Exception e)
            {

            }

            return number;
        }

        /// <summary>
        /// Trims 0.3 from each end for opening hit tests. A curve shorter than 0.6 is trimmed so
        /// that twice the application's short-curve tolerance remains. Example: length 0.5 with
        /// tolerance t trims (0.5 - 2t) / 2 from each end. A curve below 2t is returned as Line,
        /// and exceptions return the input curve.
        /// </summary>
        public static Curve ShorthenLineForOpeningItersectionChecking(Curve curve, Autodesk.Revit.ApplicationServices.Application app)
        {
            try
            {
                var tenP = 0.3;
                if (curve.Length < tenP * 2d)
                {
                    // Leaves exactly twice the short-curve tolerance so the result is still a
                    // valid curve.
                    tenP = (curve.Length - app.ShortCurveTolerance * 2) / 2d;
                    if (tenP < 0)
                    {
                        // lower then a tolerance can't shorthen
                        return curve as Line;
                    }
                }

                // LenthenCurve is called with the negated amount at both ends.
                return curve.LenthenCurve(-tenP, -tenP);
            }
            catch
            {

            }

            return curve;
        }

        /// <summary>
        /// Same rule as ShorthenLineForOpeningItersectionChecking with a 0.01 trim, so curves
        /// shorter than 0.02 fall back to leaving twice the short-curve tolerance.
        /// </summary>
        public static Curve ShorthenLineForOpeningItersectionCheckingOpeningLimits(Curve curve, Autodesk.Revit.ApplicationServices.Application app)
        {
            try
            {
                var tenP = 0.01;
                if (curve.Length < tenP * 2d)
                {
                    tenP = (curve.Length - app.ShortCurveTolerance * 2) / 2d;
                    if (tenP < 0)
                    {
                        // lower then a tolerance can't shorthen
                        return curve as Line;
                    }
                }

                return curve.LenthenCurve(-tenP, -tenP);
            }
            catch
            {

            }

            return curve;
        }

        /// <summary>
        /// Replaces an end with the nearest other stud intersection among fullVerticalSegments that
        /// lies inside the bounds, when bounds are given. Candidates tagged TOP or BOTTOM are never
        /// chosen. The end is returned unchanged when no candidate qualifies.
        /// </summary>
        private static CurveAndSegmentInfo SchortenToStud(CurveAndSegmentInfo current, List<CurveAndSegmentInfo> fullVerticalSegments, TwoBoundingPlanes bouningRangeOfValidShorthenToStud, bool shortenAlways = false)
        {
            // Preserve small cut noggings at the first and last stud from being shorthened to stud size.
            if (current.Seg.IsBottomOrTopPlate() | shortenAlways)
            {
                // The end must coincide with one of the listed intersections; if none matches,
                // currentStud is null and the loop below throws to the caller.
                var currentStud = fullVerticalSegments.Find(x => x.Point.IsAlmostEqualTo(current.Point));


                var minDistance = double.MaxValue;
                CurveAndSegmentInfo studLined = null;
                foreach (var curveAndSegmentInfo in fullVerticalSegments)
                {
                    if (!curveAndSegmentInfo.Point.IsAlmostEqualTo(currentStud.Point))
                    {
                        // A candidate qualifies when it lies within the bounds or within the
                        // bounds shifted by the negative fixed tolerance; with no bounds every
                        // other point qualifies.
                        if ((bouningRangeOfValidShorthenToStud == null) || bouningRangeOfValidShorthenToStud.IsPointBetweenBounds(curveAndSegmentInfo.Point, true) || bouningRangeOfValidShorthenToStud.IsPointBetweenBoundsWithTolerance(curveAndSegmentInfo.Point, -0.0492125984, true))
                        {
                            var d = curveAndSegmentInfo.Point.DistanceTo(currentStud.Point);
                            if (d < minDistance)
                            {
                                minDistance = d;
                                studLined = curveAndSegmentInfo;
                            }
                        }
                    }
                }

                // On equal distances the first candidate found wins, because the comparison is
                // strict.
                if (studLined != null && studLined.Seg.TMP_TAG != "TOP" && studLined.Seg.TMP_TAG != "BOTTOM")
                {
                    current = studLined;
                }
            }

            return current;
        }

        /// <summary>
        /// Distance between the start points of next's curve and the given curve, both projected
        /// onto a plane through the origin normal to neededCurveDirection, so any offset along the
        /// piece direction is ignored.
        /// </summary>
        private static double Abs(CurveAndSegmentInfo next, Curve noggingBottomCurve, XYZ neededCurveDirection)
        {
            var moveOnPlane = PlaneUtils.NewPlane(neededCurveDirection, XYZ.Zero);
            var p1 = ProjectionUtils.PointProjectionOnPlane(moveOnPlane, CurveUtils.GetEndPoint(next.C, 0));
            var p2 = ProjectionUtils.PointProjectionOnPlane(moveOnPlane, CurveUtils.GetEndPoint(noggingBottomCurve, 0));
            return p1.DistanceTo(p2);
        }

        /// <summary>
        /// Computes the corner cut for one end of a piece through the ref cutHeight and angle.
        /// cutHeight is the signed offset between the block edge and the member it joins, and angle
        /// is measured against the member chosen as the cut face. Any |cutHeight| of at least half
        /// the block width is reset to zero at the end.
        /// </summary>
        public static XYZ CalculateCutHeightAndAngles(Document doc, CurveAndSegmentInfo intersection, XYZ centerZ, ref double cutHeight, ref double angle, CalculatedOutterProfile calculated, bool currentintersectionIsTopBottom, Curve toBottomCurve, Curve centerLine, Line noggingCenterJoinsToThis, TotalFrame frame, XYZ frameBottomToTopDirection, XYZ neededCurveDirection, XYZ arrayDirection, string topBottomTag, double blockingB, bool rotateBySlope, StudType studType, bool currentIntersectionIsSlopedHeaderSill, bool isAttachedToOpening)
        {
            CurveAndSegmentInfo studLined = null;
            var tstPoint = intersection.Point;
            try
            {
                // The incoming angle is saved so that it can be restored if no cut face can be
                // chosen; angle is zeroed before any work starts.
                var tmpAngle = angle;
                angle = 0;

                // A line through the end point along bottom-to-top finds the member straight above
                // or below the end; the nearest hit becomes studLined.
                var extendedLine =
                    LineUtils.NewLineUnbound(tstPoint, frameBottomToTopDirection);
                var pra = calculated.GetIntersections(extendedLine, false, null, null);

                if (pra != null)
                {
                    // An empty result makes the indexer throw; the outer catch then skips all the
                    // work that follows and goes straight to the final clamp.
                    var closestPoint = pra.OrderBy(x => x.Point.DistanceTo(tstPoint)).ToList()[0];

                    studLined = closestPoint;
                    var d = closestPoint.Point;
                    var plane = PlaneUtils.NewPlane(frame.CommonWallFrameInfo.StartToEndDirection.GetXYZ(),
                        frameBottomToTopDirection,
                        XYZ.Zero);
                    var p1 = ProjectionUtils.PointProjectionOnPlane(plane, d);
                    var p2 = ProjectionUtils.PointProjectionOnPlane(plane, centerZ);

                    // Both points are projected onto a plane built from the wall's start-to-end
                    // and bottom-to-top directions; the distance is negated when p1 to p2 points
                    // along bottom-to-top.
                    var st = p1.DistanceTo(p2);
                    cutHeight = st;
                    if (VectorUtils.IsVectorPointingToSide(VectorUtils.GetVector(p1, p2), frameBottomToTopDirection))
                    {
                        cutHeight = -cutHeight;
                    }


                }

                try
                {
                    // The edge curve passed by the caller is made unbound in place; it may already
                    // be unbound from TryAddNogging.
                    toBottomCurve.MakeUnbound();
                }
                catch
                {
                }

                var wall = toBottomCurve as Line;
                var intersectionsToBottomJoins = calculated.GetIntersections(wall, false, null, null);
                if (currentintersectionIsTopBottom)
                {
                    try
                    {
                        // For a plate end, All gives true on an empty list. When some hit is not a
                        // plate, the test falls back to whether the closest hit is tagged
                        // something other than SIDE.
                        var replaceisUpperPlate = intersectionsToBottomJoins.All(x => x.Seg.IsBottomOrTopPlate());
                        if (!replaceisUpperPlate)
                        {
                            var costest = intersectionsToBottomJoins.OrderBy(x => x.Point.DistanceTo(tstPoint)).FirstOrDefault();
                            replaceisUpperPlate = costest.Seg.TMP_TAG != "SIDE";
                        }
                        if (!replaceisUpperPlate)
                        {
                            // Reached only when the closest hit is a SIDE member; the cut is then
                            // measured along a vertical line through that member's curve start.
                            var nearestIntersection = intersectionsToBottomJoins
                                .FindAll(x => x.Seg.TMP_TAG == "SIDE")
                                .OrderBy(x => x.Point.DistanceTo(tstPoint)).ToList()[0];
                            if (nearestIntersection != null)
                            {
                                studLined = nearestIntersection;
                                var line = LineUtils.NewLineUnbound(CurveUtils.GetEndPoint(nearestIntersection.C, 0), frameBottomToTopDirection);
                                var bottomLine = CurveUtils.MakeUnbound(centerLine);
                                var bottomLinePoint = IntersectionUtils.GetIntersectPointFirst(line, bottomLine);

                                var tmpJoinLine = LineUtils.NewLineUnbound(CurveUtils.GetEndPoint(noggingCenterJoinsToThis, 0),
                                    noggingCenterJoinsToThis.Direction);
                                var joinLinePoint = IntersectionUtils.GetIntersectPointFirst(line, tmpJoinLine);

                                // The distance between the centre line and the joined member's
                                // line along that vertical becomes the cut height, negated when it
                                // points against bottom-to-top.
                                var distance = bottomLinePoint.DistanceTo(joinLinePoint);
                                cutHeight = distance;
                                if (VectorUtils.IsVectorsEqual(VectorUtils.GetVector(bottomLinePoint, joinLinePoint), frameBottomToTopDirection.Negate()))
                                {
                                    cutHeight = -cutHeight;
                                }

                                // When the plate segment has top plates, the cut height becomes
                                // half the last top plate's flange, divided by the cosine of the
                                // angle between the wall and the joined member, minus the
                                // distance. Example: flange 0.15 at angle 0 with distance 0.03
                                // gives 0.075 - 0.03 = 0.045.
                                var plateSegment = SegmentsInFameExtensions.SearchAnyPlateSegment(frame, intersection?.Seg?.UID);
                                if (PlateFrameExtensionUtils.GetTopPlateCount(frame, plateSegment) > 0)
                                {
                                    var halfTopPlateFlange = PlateFrameExtensionUtils.GetLastConnectableElementFlangeTopPlate(frame, plateSegment, doc, true) / 2d / Math.Cos(AngleUtils.GetMinAngle(frame.CommonWallFrameInfo.StartToEndDirection.GetXYZ(), noggingCenterJoinsToThis.Direction));
                                    cutHeight = halfTopPlateFlange - distance;
                                }
                            }

                        }
                        else if (intersectionsToBottomJoins.Count > 0)
                        {
                            // For non-SIDE cases the nearest hit's line is intersected with the
                            // joined member's line, and the cut height is the distance measured
                            // with arrayDirection, negated when it points along arrayDirection.
                            var nearestIntersection = intersectionsToBottomJoins.OrderBy(x => x.Point.DistanceTo(tstPoint)).ToList()[0];
                            if (nearestIntersection != null)
                            {
                                var tmp0Curve = nearestIntersection.C as Line;
                                var tmpconline = LineUtils.NewLineUnbound(CurveUtils.GetEndPoint(noggingCenterJoinsToThis, 0),
                                    noggingCenterJoinsToThis.Direction);
                                tmp0Curve = tmp0Curve.MakeLineUnbound();
                                var joinPoint = IntersectionUtils.GetIntersectPointFirst(tmp0Curve, tmpconline);

                                if (joinPoint != null)
                                {
                                    studLined = nearestIntersection;
                                    cutHeight = PointUtils.GetDistance(joinPoint, tstPoint, arrayDirection);
                                    if (VectorUtils.IsVectorPointingToSide(VectorUtils.GetVector(joinPoint, tstPoint), arrayDirection))
                                    {
                                        cutHeight = -cutHeight;
                                    }
                                }

                            }

                        }
                    }
                    catch
                    {
                    }
                }
                else if (currentIntersectionIsSlopedHeaderSill)
                {
                    // For sloped header or sill ends, only hits carrying that tag are used, and
                    // the same join-line calculation as for plate ends applies.
                    intersectionsToBottomJoins = calculated.GetIntersections(wall, true, null, null);
                    intersectionsToBottomJoins = intersectionsToBottomJoins.Where(x => x.Seg.TMP_TAG == "SlopedHeaderSill").ToList();

                    if (intersectionsToBottomJoins.Any())
                    {
                        var nearestIntersection = intersectionsToBottomJoins.OrderBy(x => x.Point.DistanceTo(tstPoint)).ToList()[0];
                        if (nearestIntersection != null)
                        {
                            var tmp0Curve = nearestIntersection.C as Line;
                            var tmpconline = LineUtils.NewLineUnbound(CurveUtils.GetEndPoint(noggingCenterJoinsToThis, 0),
                                noggingCenterJoinsToThis.Direction);
                            tmp0Curve = tmp0Curve.MakeLineUnbound();
                            var joinPoint = IntersectionUtils.GetIntersectPointFirst(tmp0Curve, tmpconline);

                            if (joinPoint != null)
                            {
                                studLined = nearestIntersection;
                                cutHeight = PointUtils.GetDistance(joinPoint, tstPoint, arrayDirection);
                                if (VectorUtils.IsVectorPointingToSide(VectorUtils.GetVector(joinPoint, tstPoint), arrayDirection))
                                {
                                    cutHeight = -cutHeight;
                                }
                            }

                        }
                    }

                    // The list is refilled without the tag filter, so the cut-face choice below
                    // sees every hit of the edge line.
                    intersectionsToBottomJoins = calculated.GetIntersections(wall, true, null, null);
                }

                try
                {
                    // Hits are sorted by distance from the end point; an empty list makes First
                    // throw, and the catch restores the saved angle.
                    var candidates = (from a in intersectionsToBottomJoins
                                      select new { intersecting = a, distance = a.Point.DistanceTo(tstPoint) }).OrderBy(a => a.distance)
                        .Select(a => new { Distance = a.distance, Segment = a.intersecting }).ToList();

                    var closestIntersectingSegment = candidates.First();

                    var wallUsed = closestIntersectingSegment.Segment.C;

                    // The cut face is, in order: the studLined member when the cut stays under
                    // half the block width; the joined member when the nearest hit is farther than
                    // 1.5 block widths; the joined member when several hits tie for nearest and
                    // one is parallel to it; otherwise the nearest hit.
                    if (studLined != null && !DoubleUtilities.IsMoreOrEqual(Math.Abs(cutHeight), blockingB / 2))
                    {
                        wallUsed = studLined.C;
                    }
                    else if (closestIntersectingSegment.Distance > blockingB * 1.5)
                    {
                        wallUsed = noggingCenterJoinsToThis;
                    }
                    else if (candidates.Count > 1)
                    {
                        var e = candidates.FindAll(x => DoubleUtilities.IsDoublesEqual(x.Distance, closestIntersectingSegment.Distance));
                        if (e.Count > 1)
                        {
                            if (candidates.Any(x => VectorUtils.IsVectorsEqualAnySide(VectorUtils.GetVectorOfCurve(x.Segment.C), VectorUtils.GetVectorOfCurve(noggingCenterJoinsToThis))))
                            {
                                wallUsed = noggingCenterJoinsToThis;
                            }
                        }
                    }

                    // The frame normal is used for the angle here, whereas TryAddNogging passes
                    // the datum plane normal.
                    angle = GetAngle(neededCurveDirection, wallUsed, frameBottomToTopDirection,
                        frame.CommonWallFrameInfo.FrameV.Normal, rotateBySlope, studType, out double not1);
                }
                catch
                {
                    angle = tmpAngle;

                }
            }
            catch
            {
            }

            // Example: blockingB 0.15 gives a half width of 0.075, so a cut height of 0.09 becomes
            // 0, while 0.05 is kept.
            if (DoubleUtilities.IsMoreOrEqual(Math.Abs(cutHeight), blockingB / 2))
            {
                cutHeight = 0;
            }

            return null;
        }


        /// <summary>
        /// Angle of a piece end against curve c. It starts from BeamCreator.GetSlope, which also
        /// fills angleOnZPlane, and uses GetStartSlopeNewWay for horizontal pieces while
        /// DIAGONAL_NOGGINGS is on. Results of magnitude 2π or π/2, and any exception, give 0.
        /// </summary>
        public static double GetAngle(XYZ neededCurveDirection, Curve c, XYZ frameBottomToTopDirection, XYZ normal, bool rotateBySlope, StudType studType, out double angleOnZPlane)
        {
            angleOnZPlane = 0;
            try
            {
                var endSlope = BeamCreator.GetSlope(VectorUtils.GetVectorOfCurve(c), neededCurveDirection, frameBottomToTopDirection, rotateBySlope, out angleOnZPlane);
                // angleOnZPlane still comes from GetSlope even when the returned slope is
                // replaced.
                if (DIAGONAL_NOGGINGS && !StudTypeUtilities.IsVerticalNogging(studType))
                {
                    endSlope = GetStartSlopeNewWay(neededCurveDirection, VectorUtils.GetVectorOfCurve(c), normal, rotateBySlope);
                }
                // Both signs are covered by Math.Abs, so -π/2 also maps to 0.
                if (!DoubleUtilities.IsDoublesEqual(Math.Abs(endSlope), Math.PI * 2) && !DoubleUtilities.IsDoublesEqual(Math.Abs(endSlope), Math.PI / 2))
                {
                    return endSlope;
                }
                
            }
            catch
            {
                
            }

            return 0;
        }

        /// <summary>
        /// Slope of a nogging start, tilde for vertical noggings - rotate by slope is checkbox on noggings tool and it makese visual effect - for one direction slope and for other cut is vertical - new YZ plane...
        /// </summary>
        /// <param name="currentDirection">Next nogging direction</param>
        /// <param name="nextDirection">Nogging that end with start nogging of currentDirection</param>
        public static double GetStartSlopeNewWay(XYZ currentDirection, XYZ nextDirection, XYZ normal, bool rotateBySlope, bool isTopBottomPlateAngleFromPerpendicular = false, bool specialCase = false)
        {
            var tmpNgDir = nextDirection;
            var tmpWDir = currentDirection;
            var measuringDirection = nextDirection;
            // With the perpendicular option, the angle is taken from the member direction crossed
            // with the normal instead of the member direction itself.
            if (isTopBottomPlateAngleFromPerpendicular)
            {
                measuringDirection = tmpNgDir.CrossProduct(normal);
            }
            var minSlope = AngleUtils.GetMinAngle(measuringDirection, tmpWDir);
            // The condition reduces to specialCase alone: nextDirection is flipped when its
            // negation, not itself, makes the minimum angle with the wall direction.
            if (!isTopBottomPlateAngleFromPerpendicular && specialCase ||specialCase && isTopBottomPlateAngleFromPerpendicular)
            {
                if (isTopBottomPlateAngleFromPerpendicular)
                {
                    if (!DoubleUtilities.IsDoublesEqual(tmpWDir.AngleTo(measuringDirection), minSlope) && DoubleUtilities.IsDoublesEqual(tmpWDir.AngleTo(measuringDirection.Negate()), minSlope))
                    {
                        nextDirection = nextDirection.Negate();
                    }
                }
                else if (!DoubleUtilities.IsDoublesEqual(tmpWDir.AngleTo(nextDirection), minSlope) && DoubleUtilities.IsDoublesEqual(tmpWDir.AngleTo(nextDirection.Negate()), minSlope))
                {
                    nextDirection = nextDirection.Negate();
                }
            }

            // AngleOnPlaneTo about the normal gives a value from 0 up to 2π and decides the sign
            // of the result.
            var slope = tmpWDir.AngleOnPlaneTo(nextDirection, normal);

            // Without rotate-by-slope, both directions are flattened to Z = 0 and the minimum
            // angle is taken again in plan.
            if (!rotateBySlope)
            {
                tmpNgDir = PointUtils.GetXYZWithZ(tmpNgDir, 0d);
                tmpWDir = PointUtils.GetXYZWithZ(tmpWDir, 0d);

                measuringDirection = PointUtils.GetXYZWithZ(nextDirection, 0d);
                minSlope = AngleUtils.GetMinAngle(measuringDirection, tmpWDir);
                minSlope = AngleUtils.GetMinAngle(measuringDirection, tmpWDir); ;
            }

            // The condition is the same as slope > π/2. Example: wall (1,0,0), member
            // (0.866,-0.5,0) with normal Z gives 330°, so the magnitude is negated; the member
            // (0.866,0.5,0) gives 30° and keeps a positive sign.
            if ((slope > 0 && slope > Math.PI / 2) || (slope > (3 * Math.PI) / 2))
            {
                minSlope = -minSlope;
            }

            // A right angle means no slope, so ±90° is returned as 0.
            minSlope = SpecialCase90Degree(minSlope);

            return minSlope;
        }

        /// <summary>
        /// Maps a slope of ±90° to 0 and leaves any other value unchanged; shared by all the slope
        /// helpers below.
        /// </summary>
        private static double SpecialCase90Degree(double slope)
        {
            if (slope.Is90OrMinus90Angle())
            {
                slope = 0;
            }

            return slope;
        }

        /// <summary>
        /// Signed end slope between two member vectors. The real angle r becomes π - r, is folded
        /// to at most π/2 with a sign taken from the down-right test, is flipped when segCurrentVec
        /// does not point to segNextVec's side, and is returned negated. Example: r = 60° and not
        /// down-right gives -60°, which is returned as 60° when no flip occurs.
        /// </summary>
        public static double GetEndSlopeNewWay(XYZ segCurrentVec, XYZ segNextVec, bool rotateBySlope, XYZ normal, bool isTopBottomPlateAngleFromPerpendicular = false)
        {
            var measuringDirection = segCurrentVec;
            if (isTopBottomPlateAngleFromPerpendicular)
            {
                measuringDirection = segCurrentVec.CrossProduct(normal);
            }
            var slope = AngleUtils.GetRealAngle(measuringDirection, segNextVec);

            // Without rotate-by-slope, both vectors are flattened and the angle is measured from
            // the current vector crossed with Z.
            if (!rotateBySlope)
            {
                segNextVec = PointUtils.GetXYZWithZ(segNextVec, 0d);
                segCurrentVec = PointUtils.GetXYZWithZ(segCurrentVec, 0d);
                measuringDirection = segCurrentVec.CrossProduct(XYZ.BasisZ);
                slope = AngleUtils.GetRealAngle(measuringDirection, segNextVec);
            }

            // Down-right holds when the angle on the plane from the next vector to the reversed
            // current vector exceeds π; it selects which fold rule applies.
            var isDownRight = segNextVec.AngleOnPlaneTo(segCurrentVec.Negate(), normal) > Math.PI;
            slope = Math.PI - slope;

            if (isDownRight)
            {
                if (slope > Math.PI / 2.0)
                {
                    slope = Math.PI - slope;
                }

            }
            else
            {
                if (slope > Math.PI / 2.0)
                {
                    slope = -(Math.PI - slope);
                }
                else
                {
                    slope = -slope;
                }
            }

            if (!VectorUtils.IsVectorPointingToSide(segCurrentVec, segNextVec))
            {
                slope = -slope;
            }

            slope = SpecialCase90Degree(slope);

            return -slope;


        }

        /// <summary>
        /// Slope of a stud cut. The measuring plane normal comes from the stud direction and
        /// facing, the signed angle from the facing to the cut line, and ±90° maps to 0. A null
        /// direction or facing, or an exception, gives 0.
        /// </summary>
        public static double GetStudSlopeNewWay(XYZ currentDirection, XYZ currentFacing, XYZ cutPlaneLine)
        {
            try
            {
                if (currentDirection != null && currentFacing != null)
                {
                    var measurePlaneNormal = GetStudSlopesMeasuringPlaneNormal(currentDirection, currentFacing);
                    var slope = GetSlopeWithSign(currentFacing, cutPlaneLine, measurePlaneNormal);

                    return SpecialCase90Degree(slope);


                }
            }
            catch
            {
            }

            return 0;
        }

        /// <summary>
        /// The negated, normalized cross product of direction and facing is the normal of the plane
        /// in which stud cuts are measured.
        /// </summary>
        public static XYZ GetStudSlopesMeasuringPlaneNormal(XYZ currentDirection, XYZ currentFacing)
        {
            return currentDirection.CrossProduct(currentFacing).Negate().Normalize();
        }
        /// <summary>
        /// Takes the smaller of the on-plane angles to the cut line and to its reverse. Values from
        /// 0 to π/2 are negated and larger ones become π minus the value. Example: 30° returns -30°
        /// and 120° returns 60°. A null normal or an exception returns 0.
        /// </summary>
        public static double GetSlopeWithSign(XYZ beamCutZeroVector, XYZ cutPlaneLine, XYZ measurePlaneNormal)
        {
            var val = 0d;
            try
            {
                if (measurePlaneNormal != null)
                {
                    val = DoubleUtilities.GetMin(beamCutZeroVector.AngleOnPlaneTo(cutPlaneLine, measurePlaneNormal),
                        beamCutZeroVector.AngleOnPlaneTo(cutPlaneLine.Negate(), measurePlaneNormal));
                    if (DoubleUtilities.IsBetween(val, 0, Math.PI / 2))
                    {
                        val = -val;
                    }
                    else // 180
                    {
                        val = Math.PI - val;
                    }
                }
            }
            catch
            {
            }

            return val;
        }
    }
}
