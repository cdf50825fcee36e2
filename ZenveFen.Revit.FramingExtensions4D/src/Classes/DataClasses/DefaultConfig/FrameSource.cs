/*
 * Picks which frame a value comes from, the main frame or the current frame. Each choice has a
 * localized caption.
 */
namespace ZenveFen.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig
{
    using ZenveFen.Revit.FramingExtensions4D.Classes.Utils;

    public enum FrameSource
    {
        [Localized("globalCaptionMainFrame", "Main Frame")]
        MainFrame,

        [Localized("globalCaptionCurrentFrame", "Current Frame")]
        CurrentFrame,
    }
}
