using ZenveFen.Revit.WPFStyles.Attributes;

namespace ZenveFen.Revit.FramingExtensions4D.Classes.CNC.ExportConfig
{
    /// <summary>
    /// Stored by number, so the order must stay fixed.
    /// </summary>
    public enum RoundOvelappingHolesOperationType
    {
        [LocalizationKey("globalCaptionKB", "KB", "")]
        KB = 0,
        [LocalizationKey("globalCaptionMP", "MP", "")]
        MP = 1,

        // The names the CNC exporter reads MP by: round holes drilled (MP), not routed.
        ConvertToHoles = MP,
        RoundHolePerform = MP
    }
}
