/*
 * Chooses what extra amount is added to an offset on sloped elements: nothing, half the depth, or
 * the full depth. Each choice has a localized caption.
 */
namespace ZenveFen.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig
{
    using ZenveFen.Revit.FramingExtensions4D.Classes.Utils;

    public enum AdditionalSlopedOffsetType
    {
        [Localized("globalCaptionNone", "None")]
        None,

        [Localized("globalCaptionAdditionalSlopedOffsetTypeHalfDepth", "Add half Depth")]
        HalfDepth,

        [Localized("globalCaptionOffsetAdditionalSlopedOffsetTypeFullDepth", "Add Depth")]
        FullDepth,
    }
}
