/*
 * Assigns miter cut slopes, flange values and flange types to the profile segments of a wall's
 * plate chains. It walks a left chain forward from its first segment and a right chain backward
 * from its last segment to index 0, so the two chains meet at the joint between their last
 * segments. Each joint between neighbours gets a matched pair of slopes from GetEndSlope and
 * GetStartSlope. These either split the two pitches evenly or defer to the geometric NewWay
 * methods, while outer ends are cut against the bottom-to-top direction. GetStartSlopeNewWay
 * writes a static field that every caller shares.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using ZenveFen.Geometry;
using ZenveFen.Revit.FramingExtensions4D.Classes.DataClasses;
using ZenveFen.Revit.FramingExtensions4D.Classes.DataClasses.Profile;
using ZenveFen.Utilities;
using Autodesk.Revit.DB;

namespace ZenveFen.Revit.FramingExtensions4D.Classes.Utils {
    public static class MitterByParameters {
        /// <summary>
        /// Written and then read only inside the face-plane branch of GetStartSlopeNewWay, holding
        /// the horizontal normal of segCurrentVec. Being static, it is shared by all calls.
        /// </summary>
        private static XYZ slopeToPlaneWithNormal;

        /// <summary>
        /// Writes SlopeP0/SlopeP1, their Z-plane variants, the flanges and the flange types in
        /// place on both lists; nothing is returned. Left index 0 is the left outer end and right
        /// index 0 is the right outer end. The callback receives true for the leftmost start flange
        /// and false for the rightmost end flange. Any exception is caught and dropped, leaving the
        /// values already assigned in place.
        /// </summary>
        public static void FillMiterByParameterValues<T>(
             XYZ bottomToTopDirection,
            bool isertRidges,
            double defaultFlange,
            Func<bool, ProfileSegment, double> setMostLeftandRightFlangeCallback,
            TotalFrame frame,
            bool rotateBySlope,
            List<T> leftSegments,
            List<T> rightSegments,
            bool bottom,
            bool mitterPlates,
            bool applyMitterOffToWallToolMitterTopBottomPlates
        )
            where T : ProfileSegment {
            try {
                // Null lists become empty so the Count checks below cannot throw; reassigning the
                // parameters does not change the caller's variables.
                leftSegments = leftSegments ?? new List<T>();
                rightSegments = rightSegments ?? new List<T>();
                // The setter depends only on these flags and is consulted only where a segment's
                // pitch counts as perpendicular.
                ILeftRightSetter leftRightSetter = LeftRightSetterFactory.Create(bottom, rotateBySlope, bottomToTopDirection, mitterPlates, isertRidges, applyMitterOffToWallToolMitterTopBottomPlates);
                if (leftSegments.Count > 0) {
                    for (int i = 0; i < leftSegments.Count; i++) {
                        T seg = leftSegments[i];
                        // A start or end cut by an opening is marked as an outer end; its flange
                        // and slope are overridden at the end of this iteration.
                        if (seg.StartIsCuttedByOpening) {
                            seg.IsEndLeft = true;
                        }
                        if (seg.EndIsCuttedByOpening) {
                            seg.IsEndRight = true;
                        }
                        // Seeds both slopes of the first segment with its own pitch; later
                        // branches replace them.
                        if (i == 0) {
                            seg.SlopeP0 = seg.GetRealPitch(rotateBySlope, bottomToTopDirection);
                            seg.SlopeP1 = seg.GetRealPitch(rotateBySlope, bottomToTopDirection);
                        }
                        // Interior joint: both ends get the default flange, and the end of this
                        // segment and the start of the next are computed against each other, so
                        // each joint is written once from its left side. With pitch splitting,
                        // pitches 0.6 and 0.2 give SlopeP1 = 0.6 − 0.4 = 0.2 and nextSeg.SlopeP0 =
                        // 0.2 − 0.4 = −0.2.
                        if (i + 1 < leftSegments.Count) {
                            seg.StartFlange = defaultFlange;
                            seg.EndFlange = defaultFlange;
                            seg.StartFlangeType = seg.EndFlangeType = StartFlangeType.External;
                            T nextSeg = leftSegments[i + 1];
                            seg.SlopeP1 = GetEndSlope(rotateBySlope, frame, seg, nextSeg, bottomToTopDirection, mitterPlates);
                            nextSeg.SlopeP0 = GetStartSlope(rotateBySlope, frame, nextSeg, seg, bottomToTopDirection, mitterPlates);
                            seg.SlopeP1onZPlane = BeamCreator.GetSlopeOnZPlaneFromPerpendicularV1( nextSeg.ProfileCurve.GetVector(), seg.ProfileCurve.GetVector());
                            nextSeg.SlopeP0onZPlane = BeamCreator.GetSlopeOnZPlaneFromPerpendicularV1( seg.ProfileCurve.GetVector(),  nextSeg.ProfileCurve.GetVector());
                            // When the current pitch is perpendicular and ridges are inserted, the
                            // next segment's start keeps its own pitch instead of the split; the
                            // pair is then handed to the setter.
                            if (ProfileSegment.CurrentPitchIsPerpendicular(seg.GetRealPitch(rotateBySlope, bottomToTopDirection))) {
                                if (isertRidges) {
                                    nextSeg.SlopeP0 = nextSeg.GetRealPitch(rotateBySlope, bottomToTopDirection);
                                }
                                leftRightSetter.CurrentIsPerpendicularSetNext(seg, nextSeg);
                            }
                            // Mirror of the rule above: a perpendicular next pitch resets this
                            // segment's end to its own pitch when ridges are inserted.
                            if (ProfileSegment.CurrentPitchIsPerpendicular(nextSeg.GetRealPitch(rotateBySlope, bottomToTopDirection))) {
                                if (isertRidges) {
                                    seg.SlopeP1 = seg.GetRealPitch(rotateBySlope, bottomToTopDirection);
                                }
                                leftRightSetter.NextIsPerpendicularSetCurrent(seg, nextSeg);
                            }
                        } else if(i!=0 && rightSegments != null && rightSegments.Count==0){
                            seg.StartFlange = defaultFlange;
                            seg.StartFlangeType = StartFlangeType.Self;
                            seg.EndFlange = setMostLeftandRightFlangeCallback(false, seg);
                            seg.EndFlangeType = StartFlangeType.External;
                            seg.SlopeP1 = GetEndSlopeNewWay(rotateBySlope,frame, seg, bottomToTopDirection, bottomToTopDirection);
                            seg.SlopeP1onZPlane = BeamCreator.GetSlopeOnZPlaneFromPerpendicularV1(bottomToTopDirection, seg.ProfileCurve.GetVector());
                            seg.IsEndRight = true;
                            // The extra miter with the vertical applies only when the right end
                            // frame segment is not in a triangle end and the MitterSideStudPlates
                            // setting is on.
                            if (!frame.GetRightEndFrameSegment().IsInTriangleEnd) {
                                if (frame.CommonWallFrameInfo.ToolsSettings.MitterSideStudPlates.Value){
                                    seg.SlopeP1 = BeamCreator.GetMiterSlopeWithVertical(seg.SlopeP1);
                                }
                            }
                        }
                        // The first left segment is the left outer end, so its start is cut
                        // against the bottom-to-top direction. This runs after the joint branch
                        // and overwrites the SlopeP0 seeded above.
                        if (i == 0) {
                            seg.SlopeP0 = GetStartSlopeNewWay(rotateBySlope,frame,seg, bottomToTopDirection, bottomToTopDirection);
                            seg.SlopeP0onZPlane = BeamCreator.GetSlopeOnZPlaneFromPerpendicularV1( bottomToTopDirection, seg.ProfileCurve.GetVector());
                            seg.IsEndLeft = true;
                            // Same condition as at the right end, checked against the left end
                            // frame segment.
                            if (!frame.GetLeftEndFrameSegment().IsInTriangleEnd){
                                if (frame.CommonWallFrameInfo.ToolsSettings.MitterSideStudPlates.Value){
                                    seg.SlopeP0 = BeamCreator.GetMiterSlopeWithVertical(seg.SlopeP0);
                                }
                            }
                            // A lone left segment with no right chain is also the right outer end,
                            // so its end gets the same treatment as in the branch above.
                            if (leftSegments.Count == 1 && rightSegments != null && rightSegments.Count == 0) {
                                seg.SlopeP1 = GetEndSlopeNewWay(rotateBySlope,frame, seg, bottomToTopDirection, bottomToTopDirection);
                                seg.SlopeP1onZPlane = BeamCreator.GetSlopeOnZPlaneFromPerpendicularV1( bottomToTopDirection, seg.ProfileCurve.GetVector());
                                seg.EndFlange = setMostLeftandRightFlangeCallback(false, seg);
                                seg.EndFlangeType = StartFlangeType.External;
                                seg.IsEndRight = true;
                                if (!frame.GetRightEndFrameSegment().IsInTriangleEnd) {
                                    if (frame.CommonWallFrameInfo.ToolsSettings.MitterSideStudPlates.Value){
                                        seg.SlopeP1 = BeamCreator.GetMiterSlopeWithVertical(seg.SlopeP1);
                                    }
                                }
                            }
                            seg.StartFlange = setMostLeftandRightFlangeCallback(true, seg);
                            seg.StartFlangeType = StartFlangeType.External;
                            if (leftSegments.Count == 1) {
                                if (rightSegments == null || rightSegments.Count <= 0) {
                                    seg.EndFlange = setMostLeftandRightFlangeCallback(false, seg);
                                    seg.EndFlangeType = StartFlangeType.External;
                                }
                            }
                        }
                        // Opening cuts override every value written above: the flange becomes −99
                        // and the slope returns to the segment's own pitch. The −99 value is
                        // tested again in the joint block below.
                        if (seg.StartIsCuttedByOpening) {
                            seg.StartFlange = -99d;
                            seg.StartFlangeType = StartFlangeType.External;
                            seg.SlopeP0 = seg.GetRealPitch(rotateBySlope, bottomToTopDirection);
                        }
                        if (seg.EndIsCuttedByOpening) {
                            seg.EndFlange = -99d;
                            seg.EndFlangeType = StartFlangeType.External;
                            seg.SlopeP1 = seg.GetRealPitch(rotateBySlope, bottomToTopDirection);
                        }
                    }
                }
                // Joint between the chains: the last left segment's end meets the last right
                // segment's start. Each slope is computed against the other segment unless that
                // end is cut by an opening.
                if (rightSegments != null && rightSegments.Count > 0) {
                    if (leftSegments.Count > 0) {
                        T lastRightSeg = rightSegments.Last();
                        T lastLeftSeg = leftSegments.Last();
                        if (!lastLeftSeg.EndIsCuttedByOpening) {
                            lastLeftSeg.SlopeP1 = GetEndSlope(rotateBySlope, frame, lastLeftSeg, lastRightSeg, bottomToTopDirection, mitterPlates);
                            lastLeftSeg.SlopeP1onZPlane = BeamCreator.GetSlopeOnZPlaneFromPerpendicularV1( lastRightSeg.ProfileCurve.GetVector(), lastLeftSeg.ProfileCurve.GetVector());
                        }

                        if (!lastRightSeg.StartIsCuttedByOpening) {
                            lastRightSeg.SlopeP0 = GetStartSlope(rotateBySlope, frame, lastRightSeg, lastLeftSeg, bottomToTopDirection, mitterPlates);
                            lastRightSeg.SlopeP0onZPlane = BeamCreator.GetSlopeOnZPlaneFromPerpendicularV1( lastLeftSeg.ProfileCurve.GetVector(), lastRightSeg.ProfileCurve.GetVector());
                        }
                        
                        // These flanges are set whether or not an opening cut these ends, so a −99
                        // on either end is replaced here.
                        lastRightSeg.StartFlange = defaultFlange;
                        lastLeftSeg.EndFlange = defaultFlange;
                        lastRightSeg.StartFlangeType = lastLeftSeg.EndFlangeType = StartFlangeType.External;

                        // A left start still carrying the −99 opening value is reset to the
                        // default flange with type Self.
                        if (DoubleUtilities.IsDoublesEqual(lastLeftSeg.StartFlange, -99d)) {
                            lastLeftSeg.StartFlange = defaultFlange;
                            lastLeftSeg.StartFlangeType = StartFlangeType.Self;
                        }

                        // The perpendicular-pitch rules from the left loop, applied to the
                        // cross-chain pair.
                        if (ProfileSegment.CurrentPitchIsPerpendicular(lastRightSeg.GetRealPitch(rotateBySlope, bottomToTopDirection))) {
                            if (isertRidges) {
                                lastLeftSeg.SlopeP1 = lastLeftSeg.GetRealPitch(rotateBySlope, bottomToTopDirection);
                            }
                            leftRightSetter.NextIsPerpendicularSetCurrent(lastLeftSeg, lastRightSeg);
                        }

                        if (ProfileSegment.CurrentPitchIsPerpendicular(lastLeftSeg.GetRealPitch(rotateBySlope, bottomToTopDirection))) {
                            if (isertRidges) {
                                lastRightSeg.SlopeP0 = lastRightSeg.GetRealPitch(rotateBySlope, bottomToTopDirection);
                            }
                            leftRightSetter.CurrentIsPerpendicularSetNext(lastLeftSeg, lastRightSeg);
                        }
                    }
                    // nextSeg is the segment at i − 1, so a right segment's P0 faces the joint and
                    // its P1 faces index 0. Because the loop runs downward, each joint is written
                    // from the higher index.
                    for (int i = rightSegments.Count - 1; i >= 0; i--) {
                        T seg = rightSegments[i];
                        if (seg.StartIsCuttedByOpening) {
                            seg.IsEndLeft = true;
                        }
                        if (seg.EndIsCuttedByOpening) {
                            seg.IsEndRight = true;
                        }
                        if (i - 1 >= 0) {
                            seg.StartFlange = defaultFlange;
                            seg.EndFlange = defaultFlange;
                            seg.StartFlangeType = seg.EndFlangeType = StartFlangeType.External;
                            T nextSeg = rightSegments[i - 1];
                            seg.SlopeP1 = GetEndSlope(rotateBySlope, frame, seg, nextSeg, bottomToTopDirection, mitterPlates);
                            nextSeg.SlopeP0 = GetStartSlope(rotateBySlope, frame, nextSeg, seg, bottomToTopDirection, mitterPlates);
                            seg.SlopeP1onZPlane = BeamCreator.GetSlopeOnZPlaneFromPerpendicularV1( nextSeg.ProfileCurve.GetVector(), seg.ProfileCurve.GetVector());
                            nextSeg.SlopeP0onZPlane = BeamCreator.GetSlopeOnZPlaneFromPerpendicularV1( seg.ProfileCurve.GetVector(),  nextSeg.ProfileCurve.GetVector());
                            // Only index 0 keeps type Self, since every other segment gets
                            // StartFlangeType External again on its own turn.
                            nextSeg.StartFlange = defaultFlange;
                            nextSeg.StartFlangeType = StartFlangeType.Self;

                            if (ProfileSegment.CurrentPitchIsPerpendicular(seg.GetRealPitch(rotateBySlope, bottomToTopDirection))) {
                                if (isertRidges) {
                                    nextSeg.SlopeP0 = nextSeg.GetRealPitch(rotateBySlope, bottomToTopDirection);
                                }
                                leftRightSetter.CurrentIsPerpendicularSetNext(seg, nextSeg);
                            }

                            if (ProfileSegment.CurrentPitchIsPerpendicular(nextSeg.GetRealPitch(rotateBySlope, bottomToTopDirection))) {
                                if (isertRidges) {
                                    seg.SlopeP1 = seg.GetRealPitch(rotateBySlope, bottomToTopDirection);
                                }
                                leftRightSetter.NextIsPerpendicularSetCurrent(seg, nextSeg);
                            }
                        }
                        // Index 0 is the right outer end: its end is cut against the bottom-to-top
                        // direction and its end flange comes from the callback with false.
                        if (i == 0) {
                            seg.SlopeP1 = GetEndSlopeNewWay(rotateBySlope,frame, seg, bottomToTopDirection, bottomToTopDirection);
                            seg.SlopeP1onZPlane = BeamCreator.GetSlopeOnZPlaneFromPerpendicularV1( bottomToTopDirection, seg.ProfileCurve.GetVector());
                            seg.EndFlange = setMostLeftandRightFlangeCallback(false, seg);
                            seg.EndFlangeType = StartFlangeType.External;
                            seg.IsEndRight = true;
                            if (!frame.GetRightEndFrameSegment().IsInTriangleEnd) {
                                if (frame.CommonWallFrameInfo.ToolsSettings.MitterSideStudPlates.Value){
                                    seg.SlopeP1 = BeamCreator.GetMiterSlopeWithVertical(seg.SlopeP1);
                                }
                            }
                        }

                        // As in the left loop, opening cuts override the start slope that the
                        // previous, higher-index iteration wrote for this segment.
                        if (seg.StartIsCuttedByOpening) {
                            seg.StartFlange = -99d;
                            seg.StartFlangeType = StartFlangeType.External;
                            seg.SlopeP0 = seg.GetRealPitch(rotateBySlope, bottomToTopDirection);
                        }

                        if (seg.EndIsCuttedByOpening) {
                            seg.EndFlange = -99d;
                            seg.EndFlangeType = StartFlangeType.External;
                            seg.SlopeP1 = seg.GetRealPitch(rotateBySlope, bottomToTopDirection);
                        }
                    }
                }
            }
            catch {
            }
        }

        /// <summary>
        /// Start cut of segNext where it meets segCurrent. The geometric NewWay is used only when a
        /// frame is given, plates are not mitered, and the frame's
        /// ApplyMitterOffToWallToolMitterTopBottomPlates setting is on. Otherwise the result is
        /// half the pitch difference: next 0.2 and current 0.6 give −0.2.
        /// </summary>
        public static double GetStartSlope(bool rotateBySlope, TotalFrame totalWallFrame, ProfileSegment segNext, ProfileSegment segCurrent, XYZ bottomToTopDirection,bool mitterPlates) {

            if (totalWallFrame != null && !mitterPlates && totalWallFrame.CommonWallFrameInfo.ToolsSettings.ApplyMitterOffToWallToolMitterTopBottomPlates) {
                return GetStartSlopeNewWay(rotateBySlope, totalWallFrame, segNext, segCurrent, bottomToTopDirection);
            }else {
                return segNext.GetRealPitch(rotateBySlope, bottomToTopDirection) - (segCurrent.GetRealPitch(rotateBySlope, bottomToTopDirection) + segNext.GetRealPitch(rotateBySlope, bottomToTopDirection)) / 2;
            }
        }

        /// <summary>
        /// End cut of segCurrent toward segNext, chosen the same way. The fallback (current −
        /// next)/2 is the negative of GetStartSlope for the same pair: 0.6 and 0.2 give 0.2.
        /// </summary>
        public static double GetEndSlope(bool rotateBySlope, TotalFrame frame, ProfileSegment segCurrent,ProfileSegment segNext,XYZ bottomToTopDirection, bool mitterPlates) {

            if (frame != null && !mitterPlates && frame.CommonWallFrameInfo.ToolsSettings.ApplyMitterOffToWallToolMitterTopBottomPlates) {
                return GetEndSlopeNewWay(rotateBySlope, frame, segCurrent, segNext,  bottomToTopDirection);
            }else {
                return segCurrent.GetRealPitch(rotateBySlope, bottomToTopDirection) - (segCurrent.GetRealPitch(rotateBySlope, bottomToTopDirection) + segNext.GetRealPitch(rotateBySlope, bottomToTopDirection)) / 2;
            }
        }

        /// <summary>
        /// Only the neighbour's profile curve direction is used.
        /// </summary>
        public static double GetEndSlopeNewWay(bool rotateBySlope, TotalFrame frame, ProfileSegment segCurrent, ProfileSegment segNext, XYZ bottomToTopDirection) {
            XYZ segNextVec = segNext.ProfileCurve.GetVector();
            return GetEndSlopeNewWay(rotateBySlope, frame, segCurrent, segNextVec, bottomToTopDirection);
        }

        /// <summary>
        /// Signed end cut angle of segCurrent against direction segNextVec. The rotateBySlope
        /// argument is replaced by IsRotateBySlope for segCurrent, so the caller's value has no
        /// effect. The frame's FrameV normal is always read.
        /// </summary>
        public static double GetEndSlopeNewWay(bool rotateBySlope, TotalFrame frame, ProfileSegment segCurrent, XYZ segNextVec, XYZ bottomToTopDirection) {
            XYZ segCurrentVec = segCurrent.ProfileCurve.GetVector();
            // The starting angle is measured from the in-frame perpendicular of the current
            // direction.
            XYZ perp = segCurrentVec.CrossProduct(frame.CommonWallFrameInfo.FrameV.Normal);
            double angle = AngleUtils.GetRealAngle(perp,segNextVec);
            rotateBySlope = TotalFrameExtensionMethods.IsRotateBySlope(frame, segCurrent, false);
            // With a face plane and no rotation, GetMinSlopeWithSignOnPlaneV2 gives the result
            // directly and the folding below is skipped. With a face plane and rotation, the
            // frame-normal angle is kept.
            if (segCurrent.CurveFacePlane?.Plane?.Normal != null) {
                if (!rotateBySlope) {
                    // planeNormal is perpendicular to the current direction within the vertical
                    // plane through it; planeVec is the horizontal normal of the next direction.
                    XYZ planeNormal = segCurrentVec.CrossProduct(XYZ.BasisZ).Normalize().CrossProduct(segCurrentVec).Normalize();
                    XYZ planeVec = segNextVec.CrossProduct(XYZ.BasisZ).Normalize();
                    return AngleUtils.GetMinSlopeWithSignOnPlaneV2(segCurrentVec, planeVec, planeNormal);
                }
            }
            else {
                // Without a face plane and without rotation, both directions are flattened to Z =
                // 0, so pitch does not affect the angle.
                if (!rotateBySlope) {
                    segNextVec = PointUtils.GetXYZWithZ(segNextVec, 0);
                    segCurrentVec = PointUtils.GetXYZWithZ(segCurrentVec, 0);
                    perp = segCurrentVec.CrossProduct(XYZ.BasisZ);
                    angle = AngleUtils.GetRealAngle(perp, segNextVec);
                }
            }

            // A zero angle is returned before the folding.
            if (DoubleUtilities.IsZero(angle)) {
                return angle;
            }
            // The angle becomes its supplement and is folded into ±π/2 by side. Example with 1.2:
            // the supplement is 1.94. Not opposite gives −(π − 1.94) = −1.2 and a result of 1.2.
            // Opposite gives π − 1.94 = 1.2 and a result of −1.2. Either is negated again if the
            // side test fails.
            bool isPointingToOppositeSide = segNextVec.AngleOnPlaneTo(segCurrentVec.Negate(), frame.CommonWallFrameInfo.FrameV.Normal) > Math.PI;
            angle = Math.PI - angle;
            if (isPointingToOppositeSide) {
                if (angle > Math.PI / 2) {
                    angle = Math.PI - angle;
                }
            }
            else {
                if (angle > Math.PI / 2) {
                    angle = -(Math.PI - angle);
                }
                else {
                    angle = -angle;
                }
            }
            if (!VectorUtils.IsVectorPointingToSide(segCurrentVec, segNextVec, 0)) {
                angle = -angle;
            }
            return -angle;
        }

        /// <summary>
        /// Only the neighbour's profile curve direction is used.
        /// </summary>
        public static double GetStartSlopeNewWay(bool rotateBySlope, TotalFrame frame, ProfileSegment segNext, ProfileSegment segCurrent, XYZ bottomToTopDirection) {
            XYZ segCurrentVec = segCurrent.ProfileCurve.GetVector();
            return GetStartSlopeNewWay(rotateBySlope, frame, segNext, segCurrentVec, bottomToTopDirection);
        }

        /// <summary>
        /// Mirror of GetEndSlopeNewWay for the start of segNext, with rotateBySlope taken from
        /// segNext. The folding differs: there is no initial supplement and no final negation.
        /// </summary>
        public static double GetStartSlopeNewWay(bool rotateBySlope, TotalFrame frame, ProfileSegment segNext, XYZ segCurrentVec, XYZ bottomToTopDirection) {
            rotateBySlope = TotalFrameExtensionMethods.IsRotateBySlope(frame, segNext, false);
            XYZ segNextVec = segNext.ProfileCurve.GetVector();
            XYZ perp = segNextVec.CrossProduct(frame.CommonWallFrameInfo.FrameV.Normal);
            double angle = AngleUtils.GetRealAngle(perp,segCurrentVec);
            if (segNext.CurveFacePlane?.Plane?.Normal != null) {
                if (!rotateBySlope) {
                    XYZ planeNormal = segNextVec.CrossProduct(XYZ.BasisZ).Normalize().CrossProduct(segNextVec).Normalize();
                    slopeToPlaneWithNormal = segCurrentVec.CrossProduct(XYZ.BasisZ).Normalize();
                    return AngleUtils.GetMinSlopeWithSignOnPlaneV2(segNextVec, slopeToPlaneWithNormal, planeNormal);
                }
            }
            else {
                if (!rotateBySlope) {
                    segNextVec = PointUtils.GetXYZWithZ(segNextVec, 0);
                    segCurrentVec = PointUtils.GetXYZWithZ(segCurrentVec, 0);
                    perp = segNextVec.CrossProduct(XYZ.BasisZ);
                    angle = AngleUtils.GetRealAngle(perp,segCurrentVec);
                }
            }

            if (DoubleUtilities.IsZero(angle)) {
                return angle;
            }
            // Example with 1.2: not opposite gives −1.2, since it is within π/2; opposite gives π
            // − 1.2 ≈ 1.94. The side test may then negate either.
            bool isPointingToOppositeSide = segNextVec.AngleOnPlaneTo(segCurrentVec.Negate(), frame.CommonWallFrameInfo.FrameV.Normal) > Math.PI;
            if (isPointingToOppositeSide) {
                angle = Math.PI - angle;
            }
            else {
                if (angle > Math.PI / 2) {
                    angle = -(Math.PI - angle);
                }
                else {
                    angle = -angle;
                }
            }
            if (!VectorUtils.IsVectorPointingToSide(segCurrentVec, segNextVec, 0)) {
                angle = -angle;
            }
            return angle;
        }

        /// <summary>
        /// Returns AngleUtils.IsAngle90 for the angle, inverted when isBottom is true.
        /// </summary>
        public static bool IsAngle90(double angle, bool isBottom) {
            bool returnValue = AngleUtils.IsAngle90(angle);
            if (isBottom) {
                returnValue = !returnValue;
            }
            return returnValue;
        }
    }
}
