/*
 * Orientation for noggings: by host normal, vertically, or as previous. Their captions are
 * Diagonal, Vertical and as Previous.
 */
namespace ZenveFen.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.ViewModel.Noggings
{
    using ZenveFen.Revit.WPFStyles.Attributes;

    public enum ExternalInternalType
    {
        [LocalizationKey("sdfasdf", "Diagonal")]
        ByHostNormal,

        [LocalizationKey("sdfasdf", "Vertical")]
        Vertically,

        [LocalizationKey("sdfasdf", "as Previous")]
        ObsoleteOldNoggings,
    }
}
