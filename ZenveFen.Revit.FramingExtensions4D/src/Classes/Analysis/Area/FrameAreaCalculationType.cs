/*
 * Lists the ways a frame's area can be computed, each tagged with a localization key and a default
 * caption for display.
 */
using ZenveFen.Revit.WPFStyles.Attributes;

namespace ZenveFen.Revit.FramingExtensions4D.Classes.Analysis.Area
{
    public enum FrameAreaCalculationType
    {
        [LocalizationKey("globalCaptionFramingAreaIncludingOpenings", "Framing Area including Openings", "")]
        AreaIncludingOpenings = 0,
        [LocalizationKey("globalCaptionFramingAreaExcludingOpenings", "Framing Area minus area of Openings", "")]
        AreaExcludingOpenings = 1,
        /// <summary>
        /// AreaByLengthAndHeight multiplies the maximal length by the maximal height, per its
        /// caption.
        /// </summary>
        [LocalizationKey("globalCaptionFramingAreaLengthByHeight", "Maximal Length x Maximal Height", "")]
        AreaByLengthAndHeight = 2
    }
}
