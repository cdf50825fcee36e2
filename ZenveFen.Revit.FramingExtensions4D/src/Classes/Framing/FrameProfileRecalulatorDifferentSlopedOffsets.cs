using System.Collections.Generic;
using Autodesk.Revit.DB;
using ZenveFen.Geometry;
using ZenveFen.Geometry.DataClasses;
using ZenveFen.Revit.FramingExtensions4D.Classes.DataClasses;

namespace ZenveFen.Revit.FramingExtensions4D.Classes.Framing
{
    /// <summary>
    /// Moves the sloped top or bottom curves of a frame's profile by the difference between the
    /// plain and the sloped plate offset, so that sloped plates keep their own offset while
    /// horizontal ones keep the plain one, and joins the curves again where they met before.
    /// </summary>
    public class FrameProfileRecalulatorDifferentSlopedOffsets
    {
        private readonly WallFramingManager _frameManager;

        public FrameProfileRecalulatorDifferentSlopedOffsets(WallFramingManager frameManager)
        {
            _frameManager = frameManager;
        }

        /// <summary>
        /// Each curve that is not horizontal moves by offsetToCenter: at right angles to itself in
        /// the frame's plane when the plates turn with the slope, upright when they do not. With
        /// closeLines the moved curves are then joined as they were joined before.
        /// </summary>
        public void FixHackProfileCurveModelInner(TotalFrame frame, ProfileCurveModel profileCurveModel, List<Curve> curves,
            double offsetToCenter, bool isTop, bool rotateBySlope, bool closeLines = true)
        {
            if (curves == null || curves.Count == 0)
            {
                return;
            }

            var fv = frame.CommonWallFrameInfo.FrameV;
            var areConnected = GetIsCurvesIsConnectedMatrix(curves, fv.LeftToRight);
            for (var index = 0; index < curves.Count; index++)
            {
                var curve = curves[index];
                var vector = curve.GetVectorOfCurve();
                if (vector.IsVectorsEqualAnySide(fv.LeftToRight))
                {
                    continue;
                }

                var move = rotateBySlope ? vector.CrossProduct(_frameManager.DatumPlane.Normal) : fv.BottomToTop;
                curves[index] = curve.CreateTransformed(Transform.CreateTranslation(move * offsetToCenter));
            }

            if (closeLines)
            {
                WallFramingManager.CloseLines(curves, areConnected);
            }
        }

        /// <summary>
        /// For each curve in turn: whether it meets the next and the previous one end to start, and
        /// the planes across the frame (normal to leftToRight) through its start and end.
        /// </summary>
        public static List<ProfileCurvesJoins> GetIsCurvesIsConnectedMatrix(List<Curve> curves, XYZ leftToRight)
        {
            var result = new List<ProfileCurvesJoins>();
            for (var i = 0; i < curves.Count; i++)
            {
                var start = curves[i].GetEndPoint(0);
                var end = curves[i].GetEndPoint(1);
                result.Add(new ProfileCurvesJoins
                {
                    IsThisAndNextConnected = i < curves.Count - 1 && end.IsAlmostEqualTo(curves[i + 1].GetEndPoint(0)),
                    IsThisAndPreviousConnected = i > 0 && start.IsAlmostEqualTo(curves[i - 1].GetEndPoint(1)),
                    OriginalStartPointVerticalPlane = PlaneUtils.NewPlane(leftToRight, start),
                    OriginalEndPointVerticalPlane = PlaneUtils.NewPlane(leftToRight, end)
                });
            }

            return result;
        }
    }
}
