using ZenveFen.Revit.WPFStyles.Attributes;

namespace ZenveFen.Revit.FramingExtensions4D.Classes.CNC.MarkingConfig
{
    /// <summary>
    /// Values are implicit, so reordering changes stored meanings.
    /// </summary>
    public enum BtlMarkingHorizontalPosition
    {
        [LocalizationKey("globalCaptionLeft", "Left", "")] Left,
        [LocalizationKey("globalCaptionCenter", "Center", "")] Center,
        [LocalizationKey("globalCaptionRight", "Right", "")] Right
    }
}
