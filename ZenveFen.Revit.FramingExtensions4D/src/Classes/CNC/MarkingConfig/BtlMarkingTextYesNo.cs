/*
 * Yes or No choice for a BTL marking text setting; Yes is 0 and No is 1.
 */
using ZenveFen.Revit.WPFStyles.Attributes;

namespace ZenveFen.Revit.FramingExtensions4D.Classes.CNC.MarkingConfig
{
    public enum BtlMarkingTextYesNo
    {
        [LocalizationKey("globalCaptionYes", "Yes", "")] Yes,
        [LocalizationKey("globalCaptionNo", "No", "")] No
    }
}
