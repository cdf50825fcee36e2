/*
 * Sheet nailing options: none, complete, or contour only, each tagged with a localization key and
 * a default caption.
 */
using ZenveFen.Revit.WPFStyles.Attributes;

namespace ZenveFen.Revit.FramingExtensions4D.Classes.CNC.ExportConfig
{
    public enum SheatNailingType
    {
        [LocalizationKey("globalCaptionNone", "None", "")]
        None = 0,
        [LocalizationKey("globalCaptionComlete", "Complete", "")]
        Complete = 1,
        [LocalizationKey("globalCaptionContour", "Contour", "")]
        SheatContour = 2
    }
}
