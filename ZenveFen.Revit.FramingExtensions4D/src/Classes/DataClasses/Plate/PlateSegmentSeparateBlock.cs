using System;
using ZenveFen.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig;
using ZenveFen.Revit.FramingExtensions4D.Classes.DataClasses.Profile;
using ZenveFen.Revit.FramingExtensions4D.Classes.Framing.Update.TopBottomPlates.Model;
using ZenveFen.Revit.FramingExtensions4D.Classes.Mark;

namespace ZenveFen.Revit.FramingExtensions4D.Classes.DataClasses.Plate
{
    /// <summary>
    /// Picks the plate settings (block and extra settings) that a profile segment is framed with:
    /// a frame keeps one set for level plates and one for sloped plates, for each of top plates,
    /// top cover, bottom plates and bottom pad.
    /// </summary>
    public static class PlateSegmentSeparateBlock
    {
        /// <summary>
        /// The settings for the segment's plates of the given kind: the sloped set when the segment
        /// rises or falls against the frame's horizontal, the level set otherwise (and for no segment).
        /// </summary>
        public static PlateSettings GetSegmentPlateSetting(ProfileSegment segment, TotalFrame frame, StudType plateType)
        {
            return GetPlateSettings(frame?.GetDefaultFrameInfo(), plateType, IsSloped(segment));
        }

        /// <summary>The settings of the frame's sloped plates of the given kind, which say whether they follow the slope.</summary>
        public static PlateSettings GetTopPlateRotateBySlope(TotalFrame frame, StudType plateType)
        {
            return GetPlateSettings(frame?.GetDefaultFrameInfo(), plateType, true);
        }

        public static bool IsSloped(ProfileSegment segment)
        {
            return segment != null && Math.Abs(Math.Sin(segment.Pitch)) > 1e-9;
        }

        private static PlateSettings GetPlateSettings(DefaultFrameInfo settings, StudType plateType, bool sloped)
        {
            if (settings == null)
            {
                return null;
            }
            switch (plateType)
            {
                case StudType.TopStud:
                    return sloped ? settings.SlopedTopPlateSettings : settings.TopPlateSettings;
                case StudType.TopCover:
                    return sloped ? settings.SlopedTopCoverSettings : settings.TopCoverSettings;
                case StudType.BottomStud:
                    return sloped ? settings.SlopedBottomPlateSettings : settings.BottomPlateSettings;
                case StudType.BottomPad:
                    return sloped ? settings.SlopedBottomPadSettings : settings.BottomPadSettings;
                default:
                    return null;
            }
        }
    }
}
