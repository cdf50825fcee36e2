/*
 * Vertical justification choices for a beam: top, center, origin, or bottom. Each has a
 * localization key and a caption.
 */
namespace ZenveFen.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.ViewModel
{
    using ZenveFen.Revit.WPFStyles.Attributes;

    public enum BeamZJustification
    {
        [LocalizationKey("globalCaptionTop", "Top")]
        Top,

        [LocalizationKey("globalCaptionCenter", "Center")]
        Center,

        [LocalizationKey("globalCaptionOrigin", "Origin")]
        Origin,

        [LocalizationKey("globalCaptionBottom", "Bottom")]
        Bottom,
    }
}
