/*
 * Turns stud split settings into cutting lines across a stud and records split requests on a
 * frame. AddStudToSplitedStuds stores a StudSplitInstance keyed by the stud's original segment uid
 * and beam number. GenerateVirtualPerpendicularLinesToSplitStud later measures from the stud's
 * base point by Offset, then by Spacing for each further split. At each position it intersects the
 * stud with a LeftToRight line, then projects a short line onto the frame plane. The last split is
 * then moved away from the stud's far end if it comes closer than MinimalDistanceOfLastSplit.
 * GetMeasureBasePoint defines where measuring starts and in which direction, and both classes use
 * it.
 */
using System.Collections.Generic;
using System.Linq;
using Autodesk.Revit.DB;
using ZenveFen.Revit.FramingExtensions4D.Classes.DataClasses;
using ZenveFen.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.ViewModel.Noggings;
using ZenveFen.Revit.FramingExtensions4D.Classes.Framing.Nogging;
using ZenveFen.Revit.FramingExtensions4D.Classes.Services.Search;
using ZenveFen.Geometry;

namespace ZenveFen.Revit.FramingExtensions4D.Classes.Split.StudSplit
{
    public class StudSplitter
    {

        /// <summary>
        /// AddStudToSplitedStuds appends to this frame's StudSplits; its VerticalFreeNoggingManager
        /// and frame vectors drive the geometry.
        /// </summary>
        private readonly TotalFrame _frame;
        private readonly Document _doc;

        public StudSplitter(TotalFrame frame, Document doc)
        {
            _frame = frame;
            _doc = doc;
        }

        /// <summary>
        /// The split instance is always appended, even when the Noggings2 lookup throws.
        /// </summary>
        public void AddStudToSplitedStuds(VerticalFrameSegment studSegment, StudSplitSettings splitSettings)
        {
            
            var studSplitInstance = new StudSplitInstance
            {
                SplitSettings = splitSettings
            };

            var originalSegmentUid = GetStudSegmentUid(studSegment);
            studSplitInstance.SetOriginalSegmentUid(originalSegmentUid);
            studSplitInstance.SetOriginalBeamNumberInOriginalSegment(studSegment.TMP_TAG2);
            
            try
            {
                // A match means the segment is one of the VerticalFreeNoggingManager's Noggings2
                // pieces; its offset is then corrected once, the first time lines are generated.
                var horizontalSegment2 = _frame.VerticalFreeNoggingManager.Noggings2.Find(x => x.UID == originalSegmentUid);
                if (horizontalSegment2 != null)
                {
                    studSplitInstance.SetNeedsToRecalculateOffsetWhenCreating();
                }
            }
            catch
            {
            }

            _frame.SplitsOfFrame.StudSplits.Splits.Add(studSplitInstance);
        }

        /// <summary>
        /// Prefers TMP_TAG3 when it is not blank; for example TMP_TAG3 "A" gives "A", while an
        /// empty TMP_TAG3 falls back to the segment's own UID.
        /// </summary>
        public static string GetStudSegmentUid(VerticalFrameSegment studSegment)
        {
            var originalUID = studSegment.TMP_TAG3;
            if (string.IsNullOrWhiteSpace(originalUID))
            {
                originalUID = studSegment.UID; // we will use this to get a segment on which we will set split
            }

            return originalUID;
        }

        /// <summary>
        /// Returns an empty or partial list when the inputs are null or a step throws, because the
        /// list is built before the try and returned after it.
        /// </summary>
        public List<CurveAndVerticalSegment> GenerateVirtualPerpendicularLinesToSplitStud(VerticalFrameSegment studSegment, 
            StudSplitSettings splitSettings, Plane framePlane, StudSplitInstance studSplitInstance)
        {
            var virtualPerpendicularLinesToSplitStud = new List<CurveAndVerticalSegment>();

            try
            {
                if (studSegment != null && splitSettings != null)
                {
                    
                    // For a flagged instance, re-keys it to the original stud segment and converts
                    // Offset from the piece's base point to the original stud's base point.
                    if (studSplitInstance.NeedsToRecalculateOffsetWhenCreating())
                    {
                        // Stays 0 if any lookup fails, so Offset is unchanged while the flag is
                        // still cleared below.
                        double distanceOffsetPointBetweenStudInsances = 0;
                       
                        var firstBeamInSegment = studSegment.ProfileCurve.GetAllBeams(_doc).FirstOrDefault();
                        if (firstBeamInSegment != null)
                        {
                            var measureBasePoint1 = GetMeasureBasePoint(
                                firstBeamInSegment, _frame, out _, splitSettings.ArrayDirection);
                            try
                            {
                                var horizontalSegment2 = _frame.VerticalFreeNoggingManager.Noggings2.Find(x => x.UID == studSplitInstance.GetOriginalSegmentUid());
                                if (horizontalSegment2 != null)
                                {
                                    var verticalOriginalSegmentFromSplitedStudSegemt = 
                                        VerticalFreeNoggingsFromHorSplitter.GetVerticalOriginalSegmentFromSplitedStudSegemt(_frame, _doc, horizontalSegment2, 
                                            out var tmpTag2);
                                    if (verticalOriginalSegmentFromSplitedStudSegemt != null)
                                    {
                                        var originalStudInstance = verticalOriginalSegmentFromSplitedStudSegemt.ProfileCurve.GetAllBeams(_doc).FirstOrDefault();
                                        if (originalStudInstance != null)
                                        {
                                            studSplitInstance.SetOriginalSegmentUid(verticalOriginalSegmentFromSplitedStudSegemt.UID);
                                            studSplitInstance.SetOriginalBeamNumberInOriginalSegment(tmpTag2);
                                            // From here on, the split lines are generated on the
                                            // original stud rather than on the piece.
                                            studSegment = verticalOriginalSegmentFromSplitedStudSegemt;

                                            var measureBasePoint3 = GetMeasureBasePoint(
                                                originalStudInstance, _frame, out _, splitSettings.ArrayDirection);

                                            // Example: if the piece's base point lies 1.2 past the
                                            // original's in the measure direction, an Offset of
                                            // 0.3 becomes 1.5.
                                            distanceOffsetPointBetweenStudInsances = PointUtils.GetDistanceInVerctorWithSign(
                                                measureBasePoint3, measureBasePoint1,
                                                _frame.CommonWallFrameInfo.FrameV.BottomToTop);

                                            if (ArrayFromTopBottomUtils.IsFromTop(splitSettings.ArrayDirection))
                                            {
                                                distanceOffsetPointBetweenStudInsances = PointUtils.GetDistanceInVerctorWithSign(
                                                    measureBasePoint3, measureBasePoint1,
                                                    _frame.CommonWallFrameInfo.FrameV.BottomToTop.Negate());
                                            }
                                        }
                                    }
                                }
                            }
                            catch
                            {
                            }
                        }


                        studSplitInstance.SplitSettings.Offset =
                            studSplitInstance.SplitSettings.Offset + distanceOffsetPointBetweenStudInsances;
                        // Cleared so the correction is applied once and not added again on later
                        // rebuilds.
                        studSplitInstance.RemoveNeedsToRecalculateOffsetWhenCreating();

                    }

                    var stud = studSegment.ProfileCurve.GetAllBeams(_doc).FirstOrDefault();

                    if (stud != null)
                    {
                        var measureBasePoint = GetMeasureBasePoint(
                            stud, _frame, out var measureDirection, splitSettings.ArrayDirection);

                        // The first split sits Offset along measureDirection from the stud's
                        // extended end.
                        measureBasePoint =  measureBasePoint + measureDirection * splitSettings.Offset;

                        var studCurve = LocationUtils.GetLocationCurveCurve(stud);

                        // Example: Offset 0.5, Spacing 1.0 and Number 3 place splits at 0.5, 1.5
                        // and 2.5 from the base point.
                        for (int i = 0; i < splitSettings.Number; i++)
                        {
                            if (i != 0)
                            {
                                measureBasePoint =  measureBasePoint + measureDirection * splitSettings.Spacing;
                            }

                            // 1. nadji tacku preseka
                            var pointOnStudFrontium = IntersectionUtils.GetIntersectPointFirst(
                                studCurve,
                                LineUtils.NewLineUnbound(measureBasePoint, _frame.CommonWallFrameInfo.FrameV.LeftToRight)
                            );

                            if (pointOnStudFrontium == null)
                            {
                                // The first position that misses the stud ends the loop; splits
                                // already found are kept.
                                break;
                            }

                            // 2. Nac liniju sto prolazi kroz tu tacku od 0 - 100 duzine
                            var lineAtMiddleOfFamilyInstance = LineUtils.GetLineOfMinimalLengthFromMidPoint(
                                _doc, pointOnStudFrontium, _frame.CommonWallFrameInfo.FrameV.LeftToRight);

                            // 3.Projektuj je na profil
                            lineAtMiddleOfFamilyInstance = ProjectionUtils.CurveProjectionOnPlane(lineAtMiddleOfFamilyInstance, framePlane) as Line;
                            var curveAndVerticalSegment = new CurveAndVerticalSegment(lineAtMiddleOfFamilyInstance);

                            // Tags the line so splitting on a sloped frame treats it as a vertical
                            // split.
                            if (splitSettings.SplitBySlope)
                            {
                                curveAndVerticalSegment.Tag = GLOBAL_PARAMETERS.IsSplittingElementOnSlopedFrameSplitVertically;
                            }
                            virtualPerpendicularLinesToSplitStud.Add(curveAndVerticalSegment);
                        }

                        // Last split from measure base point will have to comply with min distance set in splitSettings
                        RearangeSplitsToAdhereToLastSplitMinimalDistaceSetting(
                            virtualPerpendicularLinesToSplitStud, measureDirection, splitSettings,
                            stud, framePlane);

                    }
                }
            }
            catch
            {
            }

            return virtualPerpendicularLinesToSplitStud;
        }

        // Last split from measure base point will have to comply with min distance set in splitSettings
        private void RearangeSplitsToAdhereToLastSplitMinimalDistaceSetting(List<CurveAndVerticalSegment> splits, XYZ measureDirection,
            StudSplitSettings splitSettings, FamilyInstance studInstance, Plane framePlane)
        {
            // Makes sure the split nearest the stud's far end is at least
            // MinimalDistanceOfLastSplit from it, and supplies one split when none were made;
            // exceptions leave the list as it stands.
            try
            {
                var beamMeasurebasePoint =
                    GetMeasureBasePoint(studInstance, _frame, out _, splitSettings.ArrayDirection);

                XYZ measureLastPoint;

                // The far end is the base point computed for the opposite array direction, so it
                // includes that end's lengthening.
                if (ArrayFromTopBottomUtils.IsFromTop(splitSettings.ArrayDirection))
                {
                    measureLastPoint = GetMeasureBasePoint(
                        studInstance, _frame, out _, ArrayFromTopBottom.FromBottom);
                }
                else
                {
                    measureLastPoint = GetMeasureBasePoint(
                        studInstance, _frame, out _, ArrayFromTopBottom.FromTop);
                }

                // Picks the last split in the list whose middle still lies before the far end in
                // measureDirection.
                var lastSplitMaybe = splits.LastOrDefault(
                    x => VectorUtils.IsVectorPointingToSide(
                        VectorUtils.GetVector(CurveUtils.GetMiddlePointOfCurve(x.C), measureLastPoint),
                        measureDirection)
                    );

                if (lastSplitMaybe != null)
                {
                    var distance = PointUtils.GetDistance(
                        CurveUtils.GetMiddlePointOfCurve(lastSplitMaybe.C), measureLastPoint, measureDirection);
                    // Example: with the far end at 3.0, a last split at 2.5 and a minimum of 0.6,
                    // the gap of 0.5 is too small, so that split is replaced by one at 2.4.
                    if (distance < splitSettings.MinimalDistanceOfLastSplit)
                    {
                        // delete last split
                        splits.Remove(lastSplitMaybe);

                        // attach point outside "splitSettings.MinimalDistanceOfLastSplit" that should be
                        // last split
                        var lastSplitPoint =
                            measureLastPoint + 
                            measureDirection.Negate() * splitSettings.MinimalDistanceOfLastSplit;
                        var lastSplitLine =
                            LineUtils.GetLineOfMinimalLengthFromMidPoint(_doc, lastSplitPoint,
                                _frame.CommonWallFrameInfo.FrameV.LeftToRight);

                        lastSplitLine =
                            ProjectionUtils.CurveProjectionOnPlane(lastSplitLine, framePlane) as
                                Line;

                        // If the new point is not ahead of the base point, the stud is too short
                        // for it and the removed split is not replaced.
                        var fromMesurePointToLastSplitPointAreSameDirections = VectorUtils.IsVectorPointingToSide(
                            VectorUtils.GetVector(beamMeasurebasePoint, lastSplitPoint), measureDirection);

                        if (fromMesurePointToLastSplitPointAreSameDirections)
                        {
                            // crosscheck: do any other point have same direction?
                            splits.RemoveAll(x =>
                            {
                                // Drops every split whose middle is at or beyond the new last
                                // point, so the new split stays the last one.
                                var vectorFromMiddlePointToLastSplitPoint = VectorUtils.GetVector(
                                    CurveUtils.GetMiddlePointOfCurve(x.C), lastSplitPoint);
                                return
                                    !VectorUtils.IsVectorPointingToSide(vectorFromMiddlePointToLastSplitPoint, measureDirection)
                                    || VectorUtils.IsVectorsEqual(vectorFromMiddlePointToLastSplitPoint, XYZ.Zero);
                            });

                            // add last split
                            splits.Add(new CurveAndVerticalSegment(lastSplitLine));
                        }
                        
                    }
                }


                // When the loop produced no splits, for example when Number is 0, a single split
                // is placed MinimalDistanceOfLastSplit before the far end, but only if that point
                // is ahead of the base point.
                if (splits.Any() == false)
                {
                    var lastSplitPoint = measureLastPoint + measureDirection.Negate() * splitSettings.MinimalDistanceOfLastSplit;
                    var fromMesurePointToLastSplitPointAreSameDirections = VectorUtils.IsVectorPointingToSide(
                        VectorUtils.GetVector(beamMeasurebasePoint, lastSplitPoint), measureDirection, 0d);

                    if (fromMesurePointToLastSplitPointAreSameDirections)
                    {
                        var lastSplitLine =
                            LineUtils.GetLineOfMinimalLengthFromMidPoint(_doc, lastSplitPoint,
                                _frame.CommonWallFrameInfo.FrameV.LeftToRight);

                        lastSplitLine =
                            ProjectionUtils.CurveProjectionOnPlane(lastSplitLine, framePlane) as
                                Line;

                        splits.Add(new CurveAndVerticalSegment(lastSplitLine));
                    }

                }
            }
            catch
            {
            }
        }

        /// <summary>
        /// From the top, it starts at the curve's end point moved up by the end lengthening and
        /// measures downward; otherwise it starts at the start point moved down by the start
        /// lengthening and measures upward.
        /// </summary>
        public static XYZ GetMeasureBasePoint(Element stud, TotalFrame frame, 
            out XYZ measureDirection, ArrayFromTopBottom splitSettingsArrayDirection)
        {
            XYZ measureBasePoint;
            var studCurve = LocationUtils.GetLocationCurveCurve(stud);

            if (ArrayFromTopBottomUtils.IsFromTop(splitSettingsArrayDirection))
            {
                measureDirection = frame.CommonWallFrameInfo.FrameV.BottomToTop.Negate();

                measureBasePoint = studCurve.GetEndPoint(1);

                var lenghetn = GetEndLengthen(stud);
                // Example: an end point at height 3.0 with an end lengthening of 0.1 gives a base
                // point at 3.1, if BottomToTop is a unit vector.
                measureBasePoint = measureBasePoint + frame.CommonWallFrameInfo.FrameV.BottomToTop * lenghetn; // Normalise because FromTop is from point with signed value          
            }
            else
            {
                measureDirection = frame.CommonWallFrameInfo.FrameV.BottomToTop;

                measureBasePoint = studCurve.GetEndPoint(0);

                var lenghetn = GetStartLenghetn(stud);
                measureBasePoint = measureBasePoint + frame.CommonWallFrameInfo.FrameV.BottomToTop.Negate() * lenghetn; // Normalise because FromTop is from point with signed value       
            }

            return measureBasePoint;
        }

        /// <summary>
        /// A new lengthener is built for every call, so repeated base-point lookups read the stud
        /// again each time.
        /// </summary>
        private static double GetStartLenghetn(Element stud)
        {
            return new SplitStudStartEndLengthener(stud).GetStartLengthen();
        }

        private static double GetEndLengthen(Element stud)
        {
            return new SplitStudStartEndLengthener(stud).GetEndLengthen();
        }
    }
}
