/*
 * Bottom pad options for CNC export, UG or LS, each tagged with a localization key.
 */
using ZenveFen.Revit.WPFStyles.Attributes;

namespace ZenveFen.Revit.FramingExtensions4D.Classes.CNC.ExportConfig
{
    public enum BottomPadType
    {
        [LocalizationKey("globalCaptionUG", "UG", "")]
        UG = 0,
        [LocalizationKey("globalCaptionLS", "LS", "")]
        LS = 1
    }
}
