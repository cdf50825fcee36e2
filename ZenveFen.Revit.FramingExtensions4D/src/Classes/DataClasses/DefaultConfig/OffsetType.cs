/*
 * Tells how an offset is measured: along the slope, vertically, or horizontally.
 */
namespace ZenveFen.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig
{
    using ZenveFen.Revit.FramingExtensions4D.Classes.Utils;

    public enum OffsetType
    {
        /// <summary>
        /// Invalid has value 0, so an unset field of this type reads as Invalid. It is the only
        /// member without a localized caption.
        /// </summary>
        Invalid,

        [Localized("globalCaptionOffsetCalculationTypeBySlope", "by Slope")]
        BySlope,

        [Localized("globalCaptionOffsetCalculationTypeByVertically", "Vertically")]
        Vertically,

        [Localized("globalCaptionOffsetCalculationTypeByHorizontally", "Horizontally")]
        Horizontally
    }
}
