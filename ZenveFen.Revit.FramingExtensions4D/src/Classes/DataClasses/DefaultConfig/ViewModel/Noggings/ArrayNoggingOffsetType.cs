/*
 * Places an arrayed nogging on its layer's center, top, or bottom. Each placement has a localized
 * caption.
 */
namespace ZenveFen.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.ViewModel.Noggings
{
    using ZenveFen.Revit.FramingExtensions4D.Classes.Utils;

    public enum ArrayNoggingOffsetType
    {
        [Localized("globalCaptionArrayNoggingOffsetTypeCenter", "Center")]
        OnLayerCenter,
        [Localized("globalCaptionArrayNoggingOffsetTypeTop", "Top")]
        OnLayerTop,
        [Localized("globalCaptionArrayNoggingOffsetTypeBottom", "Bottom")]
        OnLayerBottom,
    }
}
