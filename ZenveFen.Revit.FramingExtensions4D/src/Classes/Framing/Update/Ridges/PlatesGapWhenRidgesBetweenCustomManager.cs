/*
 * Trims the beams of the profile segments on each side of a ridge back to the inner ridge beams,
 * leaving a gap between the plates, when the ridge settings do not connect the top plates. The
 * public CreateUpdateRidgeGap first asks IsRidgePlateGapAllowed, which combines that setting with
 * HasLeftBeams and HasRightBeams on the ridge block definition. It then picks one left and one
 * right ridge beam with GetLeftRightRidgeClosestToCenter, and only when both are found does the
 * private overload trim and re-parameterize each side's beams. Exceptions are swallowed at the
 * public entry and during selection, so a failure ends the update without reporting.
 */
using System;
using System.Linq;
using Autodesk.Revit.DB;
using ZenveFen.ElementUtils;
using ZenveFen.Geometry;
using ZenveFen.Revit.FramingExtensions4D.Classes.Framing.CustomJoins;
using ZenveFen.Revit.FramingExtensions4D.Classes.Joins.CustomFramingJoins.Model;
using ZenveFen.Revit.FramingExtensions4D.Classes.Utils;
using ZenveFen.GeometryAnalyzer.ValueObjects;
using ZenveFen.Utilities.NumericalUtils;

namespace ZenveFen.Revit.FramingExtensions4D.Classes.Framing.Update.Ridges
{
    public class PlatesGapWhenRidgesBetweenCustomManager
    {
        private readonly WallFramingManager _frameManager;
        private readonly Document _doc;
        /// <summary>
        /// Stays false unless the tool settings hold a value for the nullable disallow-joins flag;
        /// passed to every AssignLocationCurve call.
        /// </summary>
        private readonly bool _disallowJoins;

        public PlatesGapWhenRidgesBetweenCustomManager(WallFramingManager frameManager)
        {
            _frameManager = frameManager;
            _doc = _frameManager.FrameHost.Document;
            if (_frameManager.Frame.CommonWallFrameInfo.ToolsSettings.DissallowJoins != null) _disallowJoins = _frameManager.Frame.CommonWallFrameInfo.ToolsSettings.DissallowJoins.Value;
        }

        public void CreateUpdateRidgeGap(RidgeGapInfo ridgeGap)
        {
            try
            {
                // All three checks must pass: top plates not connected, and the block definition
                // has beams on the left and on the right.
                if (IsRidgePlateGapAllowed(ridgeGap))
                {
                    GetLeftRightRidgeClosestToCenter(ridgeGap, out FamilyInstance leftRidgeBeam, out FamilyInstance rightRidgeBeam);
                    // Selection leaves either beam null when it finds nothing or throws, so the
                    // gap is only made with both sides known.
                    if (leftRidgeBeam != null && rightRidgeBeam != null) CreateUpdateRidgeGap(ridgeGap, leftRidgeBeam, rightRidgeBeam);
                }
            }
            catch
            {
                // ignored
            }
        }

        /// <summary>
        /// The left plane's normal is the reversed left-to-right direction and it passes through
        /// the left ridge beam's start point; the right plane is the mirror, built from the right
        /// ridge beam. Each side's beams are trimmed to their plane, then the left-segment beams
        /// get RIGHT_SIDE and SLOPE_END while the right-segment beams get LEFT_SIDE and
        /// SLOPE_START. A null segment gives a null list, and the exception from ForEach is caught
        /// by the public overload, so a missing left segment also skips the right side.
        /// </summary>
        private void CreateUpdateRidgeGap(RidgeGapInfo ridgeGap, FamilyInstance leftRidgeBeam, FamilyInstance rightRidgeBeam)
        {
            var leftRidgeBeamsCreated = ridgeGap.SegmentOnLeft?.GetAllBeams(_doc);
            var rightRidgeBeamsCreated = ridgeGap.SegmentOnRight?.GetAllBeams(_doc);
            var leftRidgePlane = PlaneUtils.NewPlane(_frameManager.Frame.CommonWallFrameInfo.FrameV.LeftToRight.Negate(), LocationUtils.GetLocationCurveCurve(leftRidgeBeam).GetEndPoint(0));
            var rightRidgePlane = PlaneUtils.NewPlane(_frameManager.Frame.CommonWallFrameInfo.FrameV.LeftToRight, LocationUtils.GetLocationCurveCurve(rightRidgeBeam).GetEndPoint(0));

            leftRidgeBeamsCreated.ForEach(x =>
            {
                x.AssignLocationCurve(LineUtils.TrimLineToPlane(x.GetLocationCurveLine(), leftRidgePlane, false), null, null, _disallowJoins);
                x.SetParameterValue(GLOBAL_PARAMETERS.RIGHT_SIDE, true);
                x.SetParameterValue(GLOBAL_PARAMETERS.SLOPE_END, BeamCreator.GetSlope(x, _frameManager.Frame.CommonWallFrameInfo.FrameV, true));
            });

            rightRidgeBeamsCreated.ForEach(x =>
            {
                x.AssignLocationCurve(LineUtils.TrimLineToPlane(x.GetLocationCurveLine(), rightRidgePlane, false), null, null, _disallowJoins);
                x.SetParameterValue(GLOBAL_PARAMETERS.LEFT_SIDE, true);
                x.SetParameterValue(GLOBAL_PARAMETERS.SLOPE_START, BeamCreator.GetSlope(x, _frameManager.Frame.CommonWallFrameInfo.FrameV, true));
            });
        }

        private void GetLeftRightRidgeClosestToCenter(RidgeGapInfo ridgeGap, out FamilyInstance leftRidgeBeam, out FamilyInstance rightRidgeBeam)
        {
            // Both outputs start null so that an exception anywhere below still leaves the
            // caller's null check meaningful.
            leftRidgeBeam = rightRidgeBeam = null;

            try
            {
                var ridges = CustomJoinToBeamsBinder.BindBeamsToCustomJoinItems(ridgeGap.Ridge?.ProfileCurve?.GetAllFramingBeams(), ridgeGap?.RidgeBlock?.Block, _doc);
                // Only center items holding more than one beam count here; each tuple pairs a
                // placed beam with its join item.
                var allRidgesWithCount = ridges.FindAll(x => x.Item2.Item2.Position == JoinItemPossition.Center && x.Item2.Item2.Count > 1);

                if (allRidgesWithCount.Count >= 2)
                {
                    // With an odd count the pair after the first is used, e.g. 3 center beams give
                    // indices 1 and 2; with an even count the first two are used, e.g. 4 give
                    // indices 0 and 1.
                    if (IntegerUtils.IsOdd(allRidgesWithCount.Count))
                    {
                        leftRidgeBeam = allRidgesWithCount[1].Item1;
                        rightRidgeBeam = allRidgesWithCount[2].Item1;
                    }
                    else
                    {
                        leftRidgeBeam = allRidgesWithCount[0].Item1;
                        rightRidgeBeam = allRidgesWithCount[1].Item1;
                    }

                    return;
                }

                // Without enough center beams, the last beam on the left side (or a simple ridge)
                // and the first on the right side are taken; either may be null.
                leftRidgeBeam = ridges.LastOrDefault(x => x.Item2.Item2.Position.IsLeftSideStudOrSimpleRidge())?.Item1;
                rightRidgeBeam = ridges.FirstOrDefault(x => x.Item2.Item2.Position.IsRightSideStudOrSimpleRidge())?.Item1;
            }
            catch
            {
                // ignored
            }
        }

        private bool IsRidgePlateGapAllowed(RidgeGapInfo ridgeGap) => !_frameManager.Frame.DefaultFrameInfo.RidgeSettings.OtherSettings.TopPlatesConnected && HasLeftBeams(ridgeGap.RidgeBlock) && HasRightBeams(ridgeGap.RidgeBlock);

        /// <summary>
        /// True when any left-side or simple-ridge item has a count above zero, or any center item
        /// has a count above one; false for a null block or an empty item list.
        /// </summary>
        private static bool HasLeftBeams(RidgeBlock ridgeBlock)
        {
            if (ridgeBlock?.Block.Definition?.Items?.Any() == true)
            {
                var hasLeftBeams = ridgeBlock.Block.Definition.Items.Any(item => item.JoinItemDefinition.Position.IsLeftSideStudOrSimpleRidge() && item.JoinItemDefinition.Count > 0);
                if (hasLeftBeams) return true;

                var hasCenterBeams = ridgeBlock.Block.Definition.Items.Any(item => item.JoinItemDefinition.Position == JoinItemPossition.Center && item.JoinItemDefinition.Count > 1);
                return hasCenterBeams;
            }

            return false;
        }

        /// <summary>
        /// Same rule as HasLeftBeams, applied to the right-side positions.
        /// </summary>
        private static bool HasRightBeams(RidgeBlock ridgeBlock)
        {
            if (ridgeBlock?.Block.Definition?.Items?.Any() == true)
            {
                var hasRightBeams = ridgeBlock.Block.Definition.Items.Any(item => (item.JoinItemDefinition.Position.IsRightSideStudOrSimpleRidge() || item.JoinItemDefinition.Position == JoinItemPossition.Left) && item.JoinItemDefinition.Count > 0);
                if (hasRightBeams) return true;

                var hasCenterBeams = ridgeBlock.Block.Definition.Items.Any(item => item.JoinItemDefinition.Position == JoinItemPossition.Center && item.JoinItemDefinition.Count > 1);
                return hasCenterBeams;
            }

            return false;
        }
    }
}
