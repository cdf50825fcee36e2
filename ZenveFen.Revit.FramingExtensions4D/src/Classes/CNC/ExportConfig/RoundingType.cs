/*
 * Rounding modes for CNC export values: default, or to the nearest larger or nearest smaller
 * number, each tagged with a localization key and a caption.
 */
using ZenveFen.Revit.WPFStyles.Attributes;

namespace ZenveFen.Revit.FramingExtensions4D.Classes.CNC.ExportConfig
{
    public enum RoundingType
    {
        [LocalizationKey("globalCaptionDefault", "Default", "")]
        Default = 0,
        [LocalizationKey("globalCaptionToNearestLargestNumber", "To Nearest Largest Number", "")]
        ToNearestLargest = 1,
        [LocalizationKey("globalCaptionToNearestSmallestNumber", "To Nearest Smallest Number", "")]
        ToNearestSmallest = 2
    }
}
