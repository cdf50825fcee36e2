/*
 * Top pad options for CNC export, OG or LS, each tagged with a localization attribute.
 */
using ZenveFen.Revit.WPFStyles.Attributes;

namespace ZenveFen.Revit.FramingExtensions4D.Classes.CNC.ExportConfig
{
    public enum TopPadType
    {
        [LocalizationKey("globalCaptionUG", "OG", "")]
        OG = 0,
        [LocalizationKey("globalCaptionLS", "LS", "")]
        LS = 1
    }
}
