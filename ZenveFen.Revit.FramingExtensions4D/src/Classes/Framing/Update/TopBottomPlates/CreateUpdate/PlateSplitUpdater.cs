/*
 * Prepares plate segments for splitting and moves split beam lines onto insert curves. The two
 * public overloads, one for bottom and one for top profile models, add placeholder FramingBeams to
 * each segment of the left group and then the right group. The count of beams comes from the
 * segment's plate block, and their location comes from the caller's insert-curve function.
 * GetSplitInsertCurve separately rebuilds a split beam's line on an insert curve, using
 * ProjectSplitPoint for each end that needs moving.
 */
using System;
using ZenveFen.Geometry;
using ZenveFen.GeometryAnalyzer.ValueObjects;
using ZenveFen.Revit.FramingExtensions4D.Classes.DataClasses;
using ZenveFen.Revit.FramingExtensions4D.Classes.DataClasses.Plate;
using ZenveFen.Revit.FramingExtensions4D.Classes.DataClasses.Profile;
using ZenveFen.Revit.FramingExtensions4D.Classes.Joins.CustomFramingJoins.Model;
using ZenveFen.Revit.FramingExtensions4D.Classes.Mark;
using Autodesk.Revit.DB;

namespace ZenveFen.Revit.FramingExtensions4D.Classes.Framing.Update.TopBottomPlates.CreateUpdate {
    public class PlateSplitUpdater {
        private readonly TotalFrame _frame;
        private readonly Func<ProfileSegment, Curve> _getInsertCurve;
        /// <summary>
        /// The stud type used to look up each segment's plate setting and block.
        /// </summary>
        private readonly StudType _plateType;

        public PlateSplitUpdater(TotalFrame frame, StudType plateType, Func<ProfileSegment, Curve> insertCurve) {
            _frame = frame;
            _plateType = plateType;
            _getInsertCurve = insertCurve;
        }

        public void AddTempFramingBeamsForSplit(BottomProfileModel neededBottomProfileModel, bool calledFromCreateFrame) {
            // Runs only for calls from frame creation and otherwise leaves the model untouched.
            // One try covers both loops, so a failure on any segment stops the remaining ones.
            if (calledFromCreateFrame) {
                try {
                    var i = 0;
                    foreach (var bottomSegment in neededBottomProfileModel.LeftSegmentGroup.Segments) {
                        AddTempFramingBeamsForSplit(bottomSegment, i);
                    }
                    foreach (var bottomSegment in neededBottomProfileModel.RightSegmentGroup.Segments) {
                        AddTempFramingBeamsForSplit(bottomSegment, i);
                    }
                }
                catch {
                    //
                }
            }
        }

        /// <summary>
        /// Same as the bottom overload, but for a top profile model.
        /// </summary>
        public void AddTempFramingBeamsForSplit(TopProfileModel neededBottomProfileModel, bool calledFromCreateFrame) {
            if (calledFromCreateFrame) {
                try {
                    var i = 0;
                    foreach (var bottomSegment in neededBottomProfileModel.LeftSegmentGroup.Segments) {
                        AddTempFramingBeamsForSplit(bottomSegment, i);
                    }
                    foreach (var bottomSegment in neededBottomProfileModel.RightSegmentGroup.Segments) {
                        AddTempFramingBeamsForSplit(bottomSegment, i);
                    }
                }
                catch {
                    //
                }
            }
        }

        private void AddTempFramingBeamsForSplit(ProfileSegment bottomSegment, int i) {
            // Computed once per segment and shared by all of its placeholder beams, each wrapped
            // in its own SerializableCurve.
            var insertCurve = _getInsertCurve(bottomSegment);
            var countOfBeamsInBlock = 0;
            var block = PlateSegmentSeparateBlock.GetSegmentPlateSetting(bottomSegment, _frame, _plateType)
                        ?.Block?.Definition;
            // A missing setting, block or definition means zero beams, so the segment gets no
            // placeholders. For example, a block with 3 beams gives 3 beams on the same curve.
            if (block != null) {
                countOfBeamsInBlock = block.GetTotalBeamCount();
            }

            for (var j = 0; j < countOfBeamsInBlock; j++) {
                var beam = new FramingBeam {
                                                LocationCurve = new SerializableCurve(insertCurve),
                };
                bottomSegment.ProfileCurve.FramingBeamsMngr.AddFramingBeam(beam);
            }
        }

        /// <summary>
        /// get insert curve after split info was added to beam.
        /// </summary>
        public static Curve GetSplitInsertCurve(Curve insertCurve, FramingBeam splitFramingBeam,
            FrameVectorBase fv) {
            try {
                var splitLine = splitFramingBeam.LocationCurve.GetLine();
                // An end moves onto the insert curve when it has split info, either plain or
                // simple T-join. With both ends or neither flagged, both ends of the split line
                // are projected. With one end flagged, that end is projected and the other end is
                // taken from insertCurve.
                var changeIsNeeded1 = splitFramingBeam.HasStartSplitInfo() ||
                                      splitFramingBeam.HasTJoinSimpleStartSplitInfo();
                var changeIsNeeded2 = splitFramingBeam.HasEndSplitInfo() ||
                                      splitFramingBeam.HasTJoinSimpleEndSplitInfo();
                // Made unbound so that points beyond the insert curve's ends can still be
                // projected onto its line.
                var unboundInsertCurve = CurveUtils.MakeUnbound(insertCurve);

                if ((changeIsNeeded1 && changeIsNeeded2) || (!changeIsNeeded1 && !changeIsNeeded2)) {
                    splitLine = LineUtils.NewLineBound(ProjectSplitPoint(
                            unboundInsertCurve, splitLine, 0, fv),
                        ProjectSplitPoint(unboundInsertCurve, splitLine, 1, fv));
                    return splitLine;
                }

                if (changeIsNeeded1) {
                    return LineUtils.NewLineBound(
                        ProjectSplitPoint(unboundInsertCurve, splitLine, 0, fv), insertCurve.GetEndPoint(1));
                }
                return LineUtils.NewLineBound(insertCurve.GetEndPoint(0)
                    , ProjectSplitPoint(unboundInsertCurve, splitLine, 1, fv));
            }
            catch {
                //
            }

            // Any failure while building the line returns insertCurve unchanged.
            return insertCurve;
        }

        private static XYZ ProjectSplitPoint(Curve unboundInsertCurve, Line splitLine, int splitLineEndPoint, FrameVectorBase fv) {
            var insertCurveVector = VectorUtils.GetVectorOfCurve(unboundInsertCurve);
            // True when the insert curve is not parallel to LeftToRight in either direction.
            var unBoundPitchNotZeroOrRightVector = !VectorUtils.IsVectorsEqualAnySide(insertCurveVector, fv.LeftToRight);

            if (unBoundPitchNotZeroOrRightVector) {
                // The end point is carried along BottomToTop to where that vertical line meets the
                // insert curve, found on the plane with normal fv.Normal through the split line's
                // start, and the result is projected onto the curve.
                return ProjectionUtils.GetPointProjected(unboundInsertCurve, IntersectionUtils.GetCurvesIntersectionPointOnPlane(
                                            Plane.CreateByNormalAndOrigin(fv.Normal,
                                                splitLine.GetEndPoint(0)),
                                            LineUtils.NewLineUnbound(splitLine.GetEndPoint(splitLineEndPoint), fv.BottomToTop),
                                            unboundInsertCurve));
            }
            else {
                // For a curve running along LeftToRight, the end point is projected straight onto
                // it.
                return ProjectionUtils.GetPointProjected(unboundInsertCurve,
                    splitLine.GetEndPoint(splitLineEndPoint));
            }
        }
    }
}
