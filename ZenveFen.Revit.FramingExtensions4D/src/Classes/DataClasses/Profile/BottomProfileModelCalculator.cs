using System.Collections.Generic;
using System.Linq;
using Autodesk.Revit.DB;
using ZenveFen.Geometry.DataClasses;
using ZenveFen.Revit.FramingExtensions4D.Classes.DataClasses.Plate.Segments;
using ZenveFen.Revit.FramingExtensions4D.Classes.Framing.FramingServices;
using ZenveFen.Revit.FramingExtensions4D.Classes.Framing.Update.Ridges;
using ZenveFen.Revit.FramingExtensions4D.Classes.Profile;
using static ZenveFen.GeometryAnalyzer.Analyzers.ReintersectOnLayerByPlane;

namespace ZenveFen.Revit.FramingExtensions4D.Classes.DataClasses.Profile
{
    /// <summary>
    /// Computes the bottom profile of a frame (its bottom plates), or the plates of an opening's
    /// header or sill frame, from a profile: the segments on either side of the centre with their
    /// pitches, the nodes between them, and the whole plates that openings cut them from.
    /// </summary>
    public class BottomProfileModelCalculator : ProfileModelCalculatorBase
    {
        public BottomProfileModelCalculator(FrameDatumPlane datumPlane, XYZ profileCenterPoint, TotalFrame frame, FramingHost frameHost,
            double coreLayerWidth, ProfileEdgeCurvesWithSlopedFaceInfo profileCurvesWithJoinedSlopedFaceInfo)
            : base(datumPlane, profileCenterPoint, frame, frameHost, coreLayerWidth, profileCurvesWithJoinedSlopedFaceInfo)
        {
        }

        /// <param name="useTopCurves">The plates follow the profile's top curves (a sill frame, below
        /// its opening) rather than its bottom curves (a wall, or a header frame above its opening).</param>
        /// <param name="rotateBySlope">Whether the plates follow the slope; null takes the frame's
        /// setting for its bottom plates (for its top plates with isSill).</param>
        /// <param name="crippleRidgeBlock">A header's cripple ridges: with beams in it, every node
        /// where the pitch changes needs a stud under it.</param>
        /// <param name="isOpeningFrame">The profile is an opening's header or sill frame, which no
        /// opening cuts.</param>
        public BottomProfileModel GetBottomProfileModel(ProfileCurveModel profileCurveModel, XYZ center, bool useTopCurves,
            bool? rotateBySlope = null, RidgeBlock crippleRidgeBlock = null, bool isOpeningFrame = false, bool isSill = false)
        {
            var model = new BottomProfileModel();
            if (profileCurveModel == null)
            {
                return model;
            }

            bool slope = rotateBySlope ?? (isSill ? _frame.IsTopRotateBySlope() : _frame.IsBottomRotateBySlope());
            var left = new List<BottomProfileSegment>();
            var right = new List<BottomProfileSegment>();
            FillSegmentsAndNodes<BottomProfileSegment, BottomProfileNode>(useTopCurves ? profileCurveModel.TopCurves : profileCurveModel.BottomCurves,
                center, slope, TopProfileModelCalculator.IsDlrCalculationDisabled(_frame),
                (curve, number, side) => new BottomProfileSegment(curve, number, side),
                (curve, number, side) => new BottomProfileSegment(curve, number, side),
                () => new BottomLeftProfileNode(), () => new BottomRightProfileNode(),
                left, right, model.ProfileNodes);
            SetSegmentSlopedFaceInfo(left.Concat(right).ToList());

            if (crippleRidgeBlock != null)
            {
                model.ProfileNodes.ForEach(x => x.NeedsVerticalStud = x.NeedsVerticalStud && crippleRidgeBlock.HasRidges());
            }

            model.LeftSegmentGroup.Segments = left;
            model.RightSegmentGroup.Segments = right;
            if (!isOpeningFrame)
            {
                FillUncutSegments<BottomProfileSegment, BottomProfileNode>(useTopCurves ? profileCurveModel.TopCurvesUnCut : profileCurveModel.BottomCurvesUnCut,
                    (curve, number, side) => new BottomProfileSegment(curve, number, side), left, right, model.ProfileNodes, false);
            }

            return model;
        }
    }
}
