/*
 * Choices for a host that is already framed: skip it, delete and reframe it, or update the frame.
 * Each choice has a localized caption.
 */
namespace ZenveFen.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.ViewModel
{
    using ZenveFen.Revit.FramingExtensions4D.Classes.Utils;

    public enum FrameHostAlreadyFramedResolveOptions
    {
        [Localized("globalCaptionSkipFrame", "Skip Frame")]
        Skip,

        [Localized("globalCaptionDeleteAndReframe", "Delete and Reframe")]
        Delete,

        [Localized("globalCaptionUpdateFrame", "Update Frame")]
        Update
    }
}
