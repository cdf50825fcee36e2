/*
 * Answers per-segment questions that decide whether adjacent plate segments need a miter, and
 * reads and writes the per-plate-type symmetry flags on the frame's default configuration. The
 * segment checks apply only when the sloped and non-sloped plates of that type are not
 * symmetrical. In that case they inspect the block definition returned by
 * PlateSegmentSeparateBlock.GetSegmentPlateSetting.
 */
using ZenveFen.Revit.FramingExtensions4D.Classes.DataClasses;
using ZenveFen.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig;
using ZenveFen.Revit.FramingExtensions4D.Classes.DataClasses.Plate;
using ZenveFen.Revit.FramingExtensions4D.Classes.DataClasses.Profile;
using ZenveFen.Revit.FramingExtensions4D.Classes.Mark;

namespace ZenveFen.Revit.FramingExtensions4D.Classes.Framing.Update.TopBottomPlates.Services.Miter
{
    public class PlatesDifferentBlocksHelper
    {
        /// <summary>
        /// True only when the plates are not symmetrical, the segment is not null and its block has
        /// a total beam count of zero. The conditions short-circuit, so the plate setting lookup is
        /// skipped for symmetrical plates or a null segment.
        /// </summary>
        public static bool IsSegmentWithUnSymmetricEmptyBlock(TotalFrame frame, ProfileSegment plateSegment,  StudType plateType)
        {
            var platesSymmetrical = IsPlatesSymmetrical(frame, plateType);

            return !platesSymmetrical && 
                   plateSegment != null &&
                   PlateSegmentSeparateBlock.GetSegmentPlateSetting(plateSegment, frame, plateType).Block.Definition.GetTotalBeamCount() == 0;
        }

        /// <summary>
        /// Uses the same gate as the empty-block check, but its last test is the block definition's
        /// IsNonCenter instead of a zero beam count.
        /// </summary>
        public static bool IsSegmentNonCenter(TotalFrame frame, ProfileSegment plateSegment, StudType plateType)
        {
            var platesSymmetrical = IsPlatesSymmetrical(frame, plateType);

            return !platesSymmetrical &&
                   plateSegment != null &&
                   PlateSegmentSeparateBlock.GetSegmentPlateSetting(plateSegment, frame, plateType).Block.Definition.IsNonCenter();
        }

        public static bool IsPlatesSymmetrical(TotalFrame frame, StudType plateType)
        {
            // A null frame gives a null configuration, which the overload below turns into false.
            var frameConfiguration = frame?.DefaultFrameInfo;

            return IsPlatesSymmetrical(frameConfiguration, plateType);
        }

        public static bool IsPlatesSymmetrical(DefaultFrameInfo frameConfiguration, StudType plateType)
        {
            // A null configuration, or any plate type not listed in the switch, counts as not
            // symmetrical.
            if (frameConfiguration != null)
            {
                switch (plateType)
                {
                    case StudType.TopStud:
                        return frameConfiguration.SlopedAndNonSlopedTopPlateAreSymmetrical;
                    case StudType.BottomStud:
                        return frameConfiguration.SlopedAndNonSlopedBottomPlateAreSymmetrical;
                    case StudType.TopCover:
                        return frameConfiguration.SlopedAndNonSlopedTopCoversAreSymmetrical;
                    // BottomPad reads the same flag as BottomStud.
                    case StudType.BottomPad:
                        return frameConfiguration.SlopedAndNonSlopedBottomPlateAreSymmetrical;
                }
            }
            return false;
        }

        /// <summary>
        /// Mirror of IsPlatesSymmetrical; a null configuration or an unlisted plate type leaves
        /// everything unchanged.
        /// </summary>
        public static void SetPlatesSymmetrical(DefaultFrameInfo frameConfiguration, StudType plateType, bool value)
        {
            if (frameConfiguration != null)
            {
                switch (plateType)
                {
                    case StudType.TopStud:
                        frameConfiguration.SlopedAndNonSlopedTopPlateAreSymmetrical = value;
                        break;
                    case StudType.BottomStud:
                        frameConfiguration.SlopedAndNonSlopedBottomPlateAreSymmetrical = value;
                        break;
                    case StudType.TopCover:
                        frameConfiguration.SlopedAndNonSlopedTopCoversAreSymmetrical = value;
                        break;
                    // Writing BottomPad changes the BottomStud flag too, because both map to one
                    // property.
                    case StudType.BottomPad:
                        frameConfiguration.SlopedAndNonSlopedBottomPlateAreSymmetrical = value;
                        break;
                }
            }
        }
    }
}
