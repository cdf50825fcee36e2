/*
 * Nail layout options for sheets: default spacing, an added nail at the end, or keeping the
 * maximal spacing, each with a localized caption.
 */
using ZenveFen.Revit.WPFStyles.Attributes;

namespace ZenveFen.Revit.FramingExtensions4D.Classes.CNC.ExportConfig
{
    public enum SheatNailingLayoutType
    {
        [LocalizationKey("globalCaptionDefault", "Default", "")]
        Default = 0,
        [LocalizationKey("globalCaptionAddEndNail", "Add Nail on End", "")]
        AddEndNail = 1,
        [LocalizationKey("globalCaptionMaximalSpacing", "Maximal Spacing", "")]
        KeepMaximumSpacing = 2
    }
}
