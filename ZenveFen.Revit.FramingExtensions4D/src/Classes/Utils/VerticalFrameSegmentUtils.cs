/*
 * Writes the slope parameters of a vertical framing member from the top and bottom profile
 * segments it is attached to. SetTopAngleParameters looks each segment up by the member's TopUID
 * and BottomUID and computes the slope against the frame's FrameV. It stores the result as
 * SLOPE_END or SLOPE_START, optionally applying the slope geometry to the beam first.
 */
using ZenveFen.Revit.Extentions.Utilities;
using ZenveFen.Revit.FramingExtensions4D.Classes.DataClasses;
using ZenveFen.Revit.FramingExtensions4D.Classes.DataClasses.Profile;
using ZenveFen.Revit.FramingExtensions4D.Classes.Services.Search;

namespace ZenveFen.Revit.FramingExtensions4D.Classes.Utils
{
    public static class VerticalFrameSegmentUtils
    {

        /// <summary>
        /// Does nothing when the beam, segment or frame is null. Any exception is swallowed, so a
        /// failure on the top segment also skips the bottom one. A profile segment that is not
        /// found just skips that end.
        /// </summary>
        public static void SetTopAngleParameters(this Autodesk.Revit.DB.Element beam,
            VerticalFrameSegment segment,
            TotalFrame frame,
            bool forceAdd = false)
        {
            try
            {
                if (frame == null || beam == null)
                    return;
                if (segment == null)
                    return;

                var topSeg = frame.SearchTopProfileSegment(segment.TopUID);
                if (topSeg != null)
                {
                    var v = topSeg.ProfileCurve.GetVector();
                    // The slope is computed before and apart from SetTopSlope, so SLOPE_END is
                    // written whether or not forceAdd is true.
                    var slopeEnd =  BeamCreator.GetSlope(v, frame.CommonWallFrameInfo.FrameV, frame.IsTopRotateBySlope(topSeg));
                    if (forceAdd)
                        BeamCreator.SetTopSlope(beam, v, frame.CommonWallFrameInfo.FrameV, frame.IsTopRotateBySlope(topSeg), false, false, true);
                    FramingParameterUtils.SetParameterValue(beam, GLOBAL_PARAMETERS.SLOPE_END, slopeEnd);
                }
                var bottomSeg = frame.SearchBottomProfileSegment(segment.BottomUID);
                if (bottomSeg != null)
                {
                    var v = bottomSeg.ProfileCurve.GetVector();
                    var slopeStart = BeamCreator.GetSlope(v, frame.CommonWallFrameInfo.FrameV, frame.IsBottomRotateBySlope(bottomSeg));

                    if (forceAdd)
                        BeamCreator.SetBottomSlope(beam, v, frame.CommonWallFrameInfo.FrameV, frame.IsBottomRotateBySlope(bottomSeg), false, false, true);
                    // SLOPE_START is written only for a slope that IsDoublesEqual does not judge
                    // equal to zero, unlike SLOPE_END above. A flat bottom therefore leaves the
                    // parameter untouched.
                    if (!ZenveFen.Utilities.DoubleUtilities.IsDoublesEqual(slopeStart, 0.0))
                        FramingParameterUtils.SetParameterValue(beam, GLOBAL_PARAMETERS.SLOPE_START, slopeStart);
                }
            }
            catch
            {
            }
        }
    }
}
