/*
 * Lists where marking text is placed along an element: at its start, at its end, at both ends, or
 * at its center. Each member carries a localization key and a default caption.
 */
namespace ZenveFen.Revit.FramingExtensions4D.Classes.CNC.MarkingConfig
{
    using ZenveFen.Revit.Extentions.Common.Controls.Modify2MenuCommands.OrientationForm;

    public enum TextPositioningType
    {
        [Localized("globalCaptionStart", "Start")]
        Start,

        [Localized("globalCaptionEnd", "End")]
        End,

        [Localized("globalCaptionBoth", "Both Ends")]
        Both,

        [Localized("globalCaptionCenter", "Center")]
        Center,
    }
}
