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
        [LocalizationKey("globalCaptionRight", "Right", "")] Right,

        // The names the BTLx cuts manager reads them by: the default position (a text's default is
        // Right) and the one at the start of the member (Left).
        Default = Right,
        Start = Left
    }
}
