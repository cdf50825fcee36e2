using System.Collections.Generic;
using System.Linq;
using Autodesk.Revit.DB;
using ZenveFen.CompoundStructureExtensions.Classes;
using ZenveFen.Geometry.DataClasses;
using ZenveFen.Revit.FramingExtensions4D.Classes.DataClasses.Plate.Segments;
using ZenveFen.Revit.FramingExtensions4D.Classes.Framing;
using ZenveFen.Revit.FramingExtensions4D.Classes.Framing.FramingServices;
using ZenveFen.Revit.FramingExtensions4D.Classes.Profile;
using static ZenveFen.GeometryAnalyzer.Analyzers.ReintersectOnLayerByPlane;

namespace ZenveFen.Revit.FramingExtensions4D.Classes.DataClasses.Profile
{
    /// <summary>
    /// Computes the top profile of a frame (its top plates) from the host's profile: the top
    /// segments on either side of the frame's centre with their pitches, the nodes between them,
    /// the whole plates that openings cut them from, and the frame's math model of the top.
    /// </summary>
    public class TopProfileModelCalculator : ProfileModelCalculatorBase
    {
        /// <param name="currentLayer">The layer framed; the profile curve model handed to
        /// GetTopProfileModel is already that layer's.</param>
        public TopProfileModelCalculator(FrameDatumPlane datumPlane, XYZ profileTopCenterPoint, CompoundStructureLayerInfo currentLayer,
            TotalFrame frame, FramingHost frameHost, double coreLayerWidth, ProfileEdgeCurvesWithSlopedFaceInfo profileCurvesWithJoinedSlopedFaceInfo)
            : base(datumPlane, profileTopCenterPoint, frame, frameHost, coreLayerWidth, profileCurvesWithJoinedSlopedFaceInfo)
        {
        }

        /// <summary>
        /// The distances of the top nodes from the centre are counted only in a frame with ridges
        /// (where studs are laid out from the ridge).
        /// </summary>
        public static bool IsDlrCalculationDisabled(TotalFrame frame)
        {
            return !frame.GetDefaultFrameInfo().RidgeSettings.IsAnyRidges();
        }

        /// <summary>
        /// The top profile of the profile curve model, split at the centre (the frame's middle on
        /// its top). The pitches follow the frame's plane when the top plates are rotated by the
        /// slope, else the horizontal plane.
        /// </summary>
        public TopProfileModel GetTopProfileModel(ProfileCurveModel profileCurveModel, XYZ center, bool isProfileRecalculatedBecauseOfDifferentOffsetsOrRotateBySlope)
        {
            var model = new TopProfileModel();
            if (profileCurveModel == null)
            {
                return model;
            }

            bool rotateBySlope = _frame.IsTopRotateBySlope();
            bool disableDlr = IsDlrCalculationDisabled(_frame);
            var left = new List<TopProfileSegment>();
            var right = new List<TopProfileSegment>();
            FillSegmentsAndNodes<TopProfileSegment, TopProfileNode>(profileCurveModel.TopCurves, center ?? ProfileTopCenterPoint, rotateBySlope, disableDlr,
                (curve, number, side) => new LeftTopProfileSegment(curve, number, side),
                (curve, number, side) => new RightTopProfileSegment(curve, number, side),
                () => new TopLeftProfileNode(), () => new TopRightProfileNode(),
                left, right, model.ProfileNodes);
            SetSegmentSlopedFaceInfo(left.Concat(right).ToList());

            model.LeftSegmentGroup.Segments = left;
            model.RightSegmentGroup.Segments = right;
            model.UnCutSegmentGroup.Segments = FillUncutSegments<TopProfileSegment, TopProfileNode>(profileCurveModel.TopCurvesUnCut,
                (curve, number, side) => new LeftTopProfileSegment(curve, number, side), left, right, model.ProfileNodes,
                isProfileRecalculatedBecauseOfDifferentOffsetsOrRotateBySlope);

            FillMathModel(model.MathModel, center ?? ProfileTopCenterPoint, left, right, disableDlr);
            return model;
        }

        /// <summary>
        /// The frame's math model of the top: its directions and centre, and the pitches and
        /// lengths (along the frame) of the left segments from the left end and of the right
        /// segments from the right end.
        /// </summary>
        private void FillMathModel(FrameInfo mathModel, XYZ center, List<TopProfileSegment> left, List<TopProfileSegment> right, bool disableDlr)
        {
            XYZ leftToRight = DatumPlane.LeftToRight;
            mathModel.Fv = DatumPlane;
            mathModel.DisableDLRCalculation = disableDlr;
            mathModel.Center = center ?? XYZ.Zero;
            mathModel.Left = leftToRight;
            mathModel.Right = leftToRight.Negate();
            mathModel.PitchL = left.Select(x => x.Pitch).ToList();
            mathModel.PitchR = right.Select(x => x.Pitch).ToList();
            mathModel.PitchLonZplane = left.Select(x => x.PitchOnZPlane).ToList();
            mathModel.PitchRonZplane = right.Select(x => x.PitchOnZPlane).ToList();
            mathModel.L_L = left.Select(x => System.Math.Abs((x.ProfileCurve.GetEndPoint() - x.ProfileCurve.GetStartPoint()).DotProduct(leftToRight))).ToList();
            mathModel.L_R = right.Select(x => System.Math.Abs((x.ProfileCurve.GetEndPoint() - x.ProfileCurve.GetStartPoint()).DotProduct(leftToRight))).ToList();
        }
    }
}
