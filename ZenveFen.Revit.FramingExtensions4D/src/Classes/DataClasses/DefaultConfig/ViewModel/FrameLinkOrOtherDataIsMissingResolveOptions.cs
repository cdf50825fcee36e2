/*
 * Choices when a frame link or other data is missing: continue or cancel.
 */
namespace ZenveFen.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.ViewModel
{
    using ZenveFen.Revit.FramingExtensions4D.Classes.Utils;

    public enum FrameLinkOrOtherDataIsMissingResolveOptions
    {
        [Localized("globalCaptionContinue", "Continue")]
        Continue,

        [Localized("buttonCancel", "Cancel")]
        Cancel
    }
}
