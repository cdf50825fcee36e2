/*
 * Computes top-side offsets for a TotalFrame joined to a profile segment, mirroring the bottom
 * calculator. The base is the default top offset, or the plate offset applied from it. A beam
 * distance or block height is added when the top plate block defines beams. The result is divided
 * by DoubleUtilities.SafeCos of the segment's pitch. Exceptions are caught and return the partial
 * result or 0.
 */
using ZenveFen.Revit.FramingExtensions4D.Classes.DataClasses.Profile;
using ZenveFen.Revit.FramingExtensions4D.Classes.Framing.Update.TopBottomPlates.CreateUpdate;
using ZenveFen.Revit.FramingExtensions4D.Classes.DataClasses.Plate;
using ZenveFen.Revit.FramingExtensions4D.Classes.Framing;
using ZenveFen.Revit.FramingExtensions4D.Classes.Mark;
using ZenveFen.Utilities;
using ZenveFen.Revit.FramingExtensions4D.Classes.Utils;

namespace ZenveFen.Revit.FramingExtensions4D.Classes.DataClasses.ProfileOffset
{
    public static class ProfileTopOffsetCalculator
    {
        /// <summary>
        /// Extension entry point. It returns 0 for a null frame or when the inner calculation
        /// throws.
        /// </summary>
        public static double GetTopOffset(this TotalFrame frame, ProfileSegment joinsToTopSegment)
        {
            try
            {
                if (frame != null)
                {
                    return GetTopOffsetInner(frame, joinsToTopSegment);
                }
            }
            catch
            {

            }
            return 0;
        }

        private static double GetTopOffsetInner(TotalFrame frame, ProfileSegment joinsToTopSegment)
        {
            double result = 0;
            // This call sits outside the inner try. If it throws, the exception reaches
            // GetTopOffset, which returns 0.
            var defOffset = frame.GetTopOffset(true);
            try
            {
                var segmentPlateSetting = PlateSegmentSeparateBlock.GetSegmentPlateSetting(joinsToTopSegment, frame, StudType.TopStud);
                // The plate setting is dereferenced directly, so a missing setting throws here and
                // the method returns 0 through the catch.
                var f = ProfileInsertLineCalculator.GetToLastConnectableMidPoint(frame, GLOBAL_SETTINGS.DocumentStatic, segmentPlateSetting.Block);
                var fExt = WallFramingManager.GetTopPlateAppliedOffset(joinsToTopSegment, defOffset, frame.IsTopRotateBySlope(joinsToTopSegment));
                // The applied top-plate offset is the result when the block has no beams.
                result = fExt;
                bool hasBeams = segmentPlateSetting.Block.HasDefinedBeams();

                if (hasBeams)
                {
                    f = BeamCreator.RecalculateBIfNotRotateBySlopeTopPlate(frame.IsTopRotateBySlope(joinsToTopSegment), frame.CommonWallFrameInfo.FrameV, joinsToTopSegment, f);
                    if (joinsToTopSegment != null)
                        f = f / DoubleUtilities.SafeCos(joinsToTopSegment.Pitch);
                    result = result + f;
                }


                return result;
            }
            catch
            {

            }
            return result;
        }

        /// <summary>
        /// Adds the top block height to the default top offset when beams are defined. It then
        /// applies the top-plate slope recalculation and converts by pitch. Any exception returns
        /// the partial result.
        /// </summary>
        public static double GetTopOffsetoLastBeamExternal(TotalFrame frame, ProfileSegment joinsToTopSegment)
        {
            double result = 0;
            try
            {
                var defOffset = frame.GetTopOffset(true);


                // The block height is fetched before the beam check and is used only when beams
                // exist.
                var a = TopProfileInsertLineCalculator.GetBlockHeight(frame, GLOBAL_SETTINGS.DocumentStatic, joinsToTopSegment, true);

                result = defOffset;
                bool hasBeams = PlateSegmentSeparateBlock.GetSegmentPlateSetting(joinsToTopSegment, frame, StudType.TopStud).Block.HasDefinedBeams();
                if (hasBeams)
                {
                    result = result + a;
                }
                // The top-plate variant of the recalculation is applied whether or not beams were
                // found.
                result = BeamCreator.RecalculateBIfNotRotateBySlopeTopPlate(frame.IsTopRotateBySlope(joinsToTopSegment), frame.CommonWallFrameInfo.FrameV, joinsToTopSegment, result);
                if (joinsToTopSegment != null)
                {
                    double pitch = joinsToTopSegment.Pitch;
                    // When the top plate does not rotate with the slope, the Z-plane pitch
                    // replaces the segment pitch in the division.
                    if (!frame.IsTopRotateBySlope(joinsToTopSegment))
                    {
                        pitch = joinsToTopSegment.PitchOnZPlane;
                    }
                    var cos = DoubleUtilities.SafeCos(joinsToTopSegment.Pitch);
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
