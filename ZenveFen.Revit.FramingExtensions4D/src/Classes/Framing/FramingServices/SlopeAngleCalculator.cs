/*
 * Computes slope angles for the beams of a wall frame and writes them into instance parameters.
 * The document overload gathers the frame's beams and writes per-beam angles unless the global
 * frame host type is BASE_PLATE. It then applies Z deltas and recalculates start and end slopes
 * for roof and floor frames, in that order. The list overload does the per-beam part: it reads
 * each beam's location-curve vector and skips beams without one. WriteSlopeWithGroundAndTAngles
 * turns that vector into a signed ground slope and, when asked, host-slope and T angles.
 * GetRealFrameHostSlopeWhenFramingFlatHorizontal supplies the host's actual slope for flat framing
 * on shape-edited slabs.
 */
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;
using ZenveFen.GeometryAnalyzer.ValueObjects;
using ZenveFen.Revit.FramingExtensions4D.Classes.DataClasses;
using ZenveFen.Revit.FramingExtensions4D.Classes.Features.SlopedRoof.DeltaZ;
using ZenveFen.Revit.FramingExtensions4D.Classes.Selection;
using ZenveFen.Revit.FramingExtensions4D.Classes.Utils;
using ZenveFen.Geometry;
using System.Collections.Generic;
using ZenveFen.ElementUtils;
namespace ZenveFen.Revit.FramingExtensions4D.Classes.Framing.FramingServices
{
    public static class SlopeAngleCalculator
    {
        /// <summary>
        /// An exception while writing beam angles is swallowed, so the Z delta and start/end slope
        /// steps still run. Exceptions from those later steps reach the caller.
        /// </summary>
        public static void SetSlopeWithGround(WallFramingManager frameManager, Autodesk.Revit.DB.Document doc)
        {
            try
            {
                if (GLOBAL_STATE.FRAME_HOST_TYPE != FRAME_HOST_TYPE.BASE_PLATE)
                {
                    // nulevaPlita.sapr Все стойки монтировать без корректировки угла наклона. Перебить, как есть. И еще - у обычным (не горизонтальным) наклонным - норма. 
                    TotalFrame frame = frameManager.Frame;
                    List<FamilyInstance> beams = frame.GetAllFrameBeams(doc, true);

                    // Delegates the per-beam writes to the list overload, which makes the
                    // BASE_PLATE check again.
                    SetSlopeWithGround(frameManager, beams);
                }
            }
            catch { }

            // Runs after the angles are written and also for BASE_PLATE hosts, where no angles
            // were written.
            DeltaZFromProjectPersistedPoint.GetDeltaZSetter(frameManager, doc).SetZDeltas();

            // Built with the frame and the host element's own document rather than the doc
            // argument.
            StartEndAngleIntersectionCalculator vectorsAccessDB = new StartEndAngleIntersectionCalculator(frameManager.Frame, frameManager.FrameHost.Document);

            vectorsAccessDB.ReacalculateStartEndSlopesForRoofsFloors();
        }

        /// <summary>
        /// Can be called directly with any subset of beams. Because the try block surrounds the
        /// whole loop, an exception on one beam leaves the remaining beams unprocessed.
        /// </summary>
        public static void SetSlopeWithGround(WallFramingManager frameManager, List<FamilyInstance> beams)
        {
            try
            {
                if (GLOBAL_STATE.FRAME_HOST_TYPE != FRAME_HOST_TYPE.BASE_PLATE)
                {
                    // nulevaPlita.sapr Все стойки монтировать без корректировки угла наклона. Перебить, как есть. И еще - у обычным (не горизонтальным) наклонным - норма. 
                    TotalFrame frame = frameManager.Frame;
                    foreach (FamilyInstance beam in beams)
                    {
                        XYZ vecWithZ = beam.GetVectorOfElementLocationCurve();
                        // Beams whose location curve yields no vector are skipped.
                        if (vecWithZ != null)
                        {
                            // Always true on this path, so batch writes always include the T and
                            // start/end angles.
                            bool writeTAngle = true;

                            WriteSlopeWithGroundAndTAngles(beam, frame, frameManager.FrameHost, vecWithZ, writeTAngle);
                        }
                    }
                }
            }
            catch { }
        }

        /// <summary>
        /// Public single-element entry that reads the vector from the element's location curve
        /// before writing.
        /// </summary>
        public static void WriteSlopeWithGroundAndTAngles(Element beam, TotalFrame frame, FramingHost frameHost, bool writeTAngles)
        {
            XYZ elemVec = beam.GetVectorOfElementLocationCurve();
            WriteSlopeWithGroundAndTAngles(beam, frame, frameHost, elemVec, writeTAngles);
        }

        private static void WriteSlopeWithGroundAndTAngles(Element beam, TotalFrame frame, FramingHost frameHost, XYZ elemVec, bool writeTAngles)
        {
            // Angle between the beam vector and its projection onto the XY plane. For example,
            // (1,0,1) against (1,0,0) gives 45 degrees, expressed in GetMinAngle's unit.
            double s = AngleUtils.GetMinAngle(elemVec, PointUtils.GetXYZWithZ(elemVec, 0));
            // The sign comes from Z, so a downward vector such as (1,0,-1) stores the negated
            // angle.
            if (elemVec.Z < 0)
            {
                s = -s;
            }
            FramingParameterUtils.SetParameterValue(beam, "Slope_Angle", s);

            // Written in both branches. It is 0 unless the host is a shape-edited slab framed
            // horizontally.
            FramingParameterUtils.SetParameterValue(beam, "Slope_Angle_Flat", GetRealFrameHostSlopeWhenFramingFlatHorizontal(frameHost));

            if (writeTAngles)
            {
                FramingParameterUtils.SetParameterValue(beam, "#Slope_Angle", frame.CommonWallFrameInfo.FrameHostSlope);
                FramingParameterUtils.SetParameterValue(beam, "#Slope_T_Angle", BeamCreator.GetAnglePerpendicularyWithGround(frame.CommonWallFrameInfo.FrameV, elemVec));

                bool isBottomRotatedBySlope = frame.IsBottomRotateBySlope();
                bool isTopRotatedBySlope = frame.IsTopRotateBySlope();

                double frameHostSlopeAngle = frame.CommonWallFrameInfo.FrameHostSlope;
                // Each end starts at the host slope and is set to 0 when that end is rotated by
                // the slope. For example, a host slope of 30 with only the top rotated gives start
                // 30 and end 0.
                double angleStart = frameHostSlopeAngle;
                double angleEnd = frameHostSlopeAngle;
                if (isTopRotatedBySlope) { angleEnd = 0; }
                if (isBottomRotatedBySlope) { angleStart = 0; }

                FramingParameterUtils.SetParameterValue(beam, "#Slope Angle Start", angleStart);
                FramingParameterUtils.SetParameterValue(beam, "#Slope Angle End", angleEnd);

            }
            else
            {
                // The two '#' angles are reset to 0, while the start and end parameters keep
                // whatever they held.
                FramingParameterUtils.SetParameterValue(beam, "#Slope_Angle", 0);
                FramingParameterUtils.SetParameterValue(beam, "#Slope_T_Angle", 0);
            }
        }

        /// <summary>
        /// Returns 0 when frameHost is null or the host is not a shape-edited slab framed
        /// horizontally.
        /// </summary>
        public static double GetRealFrameHostSlopeWhenFramingFlatHorizontal(FramingHost frameHost)
        {
            if (frameHost?.IsSlabShapeEditedAndFrameHorizontally() == true)
            {
                // Bottom faces are excluded while the host vector is computed. This flag is
                // static, so the finally block sets it back to true even if the calculation
                // throws, regardless of its earlier value.
                HostObjectUtilities.Is_BottomFaceAllowedInVectorCalculations = false;
                try
                {
                    XYZ hostFaceDirection = HostObjectUtilities.GetHostObjectBottomToTopVector(frameHost.ParentHost);
                    // Slope between the host's bottom-to-top vector and its XY projection,
                    // computed with GetRealAngle rather than GetMinAngle.
                    double realSlope = AngleUtils.GetRealAngle(hostFaceDirection.GetXYZWithZ(0), hostFaceDirection);
                    return realSlope;
                }
                finally
                {
                    HostObjectUtilities.Is_BottomFaceAllowedInVectorCalculations = true;
                }
            }
            return 0;
        }
    }
}
