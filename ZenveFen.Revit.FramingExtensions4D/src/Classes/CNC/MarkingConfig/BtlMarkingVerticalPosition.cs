/*
 * Vertical placement of a BTL marking: top, center or below, numbered 0 to 2, each tagged with a
 * localization key.
 */
using ZenveFen.Revit.WPFStyles.Attributes;

namespace ZenveFen.Revit.FramingExtensions4D.Classes.CNC.MarkingConfig
{
    public enum BtlMarkingVerticalPosition
    {
        [LocalizationKey("globalCaptionTop", "Top", "")] Top,
        [LocalizationKey("globalCaptionCenter", "Center", "")] Center,
        [LocalizationKey("globalCaptionBelow", "Below", "")] Below
    }
}
