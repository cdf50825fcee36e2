/*
 * Computes bottom-side offsets for a TotalFrame joined to a profile segment. The frame's default
 * bottom offset, or the plate offset applied from it, is the base. When the segment's plate block
 * defines beams, a beam-related distance is added, and the sum is scaled by the segment's slope
 * through division by DoubleUtilities.SafeCos of a pitch. Every path catches exceptions and
 * returns whatever has been computed so far, or 0.
 */
using ZenveFen.Revit.FramingExtensions4D.Classes.DataClasses.Profile;
using ZenveFen.Revit.FramingExtensions4D.Classes.DataClasses.Plate;
using ZenveFen.Utilities;
using ZenveFen.Revit.FramingExtensions4D.Classes.Mark;
using ZenveFen.Revit.FramingExtensions4D.Classes.Framing.Update.TopBottomPlates.CreateUpdate;
using ZenveFen.Revit.FramingExtensions4D.Classes.Framing;
using ZenveFen.Revit.FramingExtensions4D.Classes.Utils;
using ZenveFen.Revit.FramingExtensions4D.Classes.Framing.Update.TopBottomPlates.CreateUpdate.Common;

namespace ZenveFen.Revit.FramingExtensions4D.Classes.DataClasses.ProfileOffset
{
    public static class ProfileBottomOffsetCalculator
    {
        /// <summary>
        /// Extension entry point. A null frame, or an exception escaping the inner calculation,
        /// yields 0.
        /// </summary>
        public static double GetBottomOffset(this TotalFrame frame, ProfileSegment joinsToBottomSegment)
        {
            try
            {
                if (frame != null)
                {
                    return GetBottomOffsetInner(frame, joinsToBottomSegment);
                }
            }
            catch
            {

            }
            return 0;
        }

        /// <summary>
        /// The result starts as the applied bottom-plate offset and grows by the distance to the
        /// last connectable mid point only when the plate block has beams.
        /// </summary>
        private static double GetBottomOffsetInner(TotalFrame frame, ProfileSegment joinsToBottomSegment)
        {
            double result = 0;
            try
            {
                var defOffset = frame.GetBottomOffset(true);
                try
                {
                    var segmentPlateSetting = PlateSegmentSeparateBlock.GetSegmentPlateSetting(joinsToBottomSegment, frame, StudType.BottomStud);
                   
                    // The distance is read before the beam check, even though it is used only when
                    // beams exist.
                    var f = ProfileInsertLineCalculator.GetToLastConnectableMidPoint(frame, GLOBAL_SETTINGS.DocumentStatic, segmentPlateSetting?.Block);
                    var fExt = WallFramingManager.GetBottomPlateAppliedOffset(joinsToBottomSegment, defOffset, frame.IsBottomRotateBySlope(joinsToBottomSegment));
                    // Assigned before the remaining steps, so an exception after this line is
                    // caught and returns the applied offset without the beam part.
                    result = fExt;
                    bool hasBeams = segmentPlateSetting.Block.HasDefinedBeams();

                    if (hasBeams)
                    {
                        f = BeamCreator.RecalculateBIfNotRotateBySlopeTopPlate(frame.IsBottomRotateBySlope(joinsToBottomSegment), frame.CommonWallFrameInfo.FrameV, joinsToBottomSegment, f);
                        if (joinsToBottomSegment != null)
                            f = f / DoubleUtilities.SafeCos(joinsToBottomSegment.Pitch);
                        result = result + f;
                    }
                    return result;
                }
                catch 
                {
                }
            }
            catch
            {

            }
            return result;
        }

        /// <summary>
        /// Unlike GetBottomOffset, this method is not an extension method and does no null check on
        /// frame. Such an exception is caught, and the method returns 0.
        /// </summary>
        public static double GetBottomOffsetToLastBeamExternal(TotalFrame frame, ProfileSegment joinsToBottomSegment)
        {
            double result = 0;
            try
            {
                var defOffset = frame.GetBottomOffset(true);
                // The total bottom plate height is computed before the beam check. An exception
                // here leaves result at 0.
                var a = PlateFrameExtensionUtils.GetBottomPlateTotalHeight(frame, GLOBAL_SETTINGS.DocumentStatic, joinsToBottomSegment);

                result = defOffset;
                bool hasBeams = PlateSegmentSeparateBlock.GetSegmentPlateSetting(joinsToBottomSegment, frame, StudType.BottomStud).Block.HasDefinedBeams();
                if (hasBeams)
                {
                    // For example, a default offset of 0.1 and a plate height of 0.3 give 0.4 when
                    // beams are defined, and 0.1 otherwise.
                    result = result + a;
                }
                result = BeamCreator.RecalculateBIfNotRotateBySlope(frame.IsBottomRotateBySlope(joinsToBottomSegment), frame.CommonWallFrameInfo.FrameV, joinsToBottomSegment, result);
                if (joinsToBottomSegment != null)
                {
                    double pitch = joinsToBottomSegment.Pitch;
                    // Uses the true pitch when the bottom plate rotates with the slope, and the
                    // pitch measured on the Z plane otherwise.
                    if (!frame.IsBottomRotateBySlope(joinsToBottomSegment))
                    {
                        pitch = joinsToBottomSegment.PitchOnZPlane;
                    }
                    var cos = DoubleUtilities.SafeCos(joinsToBottomSegment.Pitch);
                    // For example, 0.4 after recalculation, with SafeCos(pitch) giving 0.5,
                    // returns 0.8.
                    result = result / DoubleUtilities.SafeCos(pitch);
                }
                return result;
            }
            catch
            {

            }
            return result;
        }
    }
}
