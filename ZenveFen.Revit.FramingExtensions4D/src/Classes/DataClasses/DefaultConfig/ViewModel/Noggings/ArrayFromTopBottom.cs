/*
 * Lists where a nogging array starts: none, from the bottom, from the top, from the higher element
 * of a pair measured from bottom or top, or from the center of the frame. Every member carries a
 * localization key and a caption. None has value 0, so it is the default.
 */
namespace ZenveFen.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.ViewModel.Noggings
{
    using ZenveFen.Revit.WPFStyles.Attributes;

    public enum ArrayFromTopBottom
    {
        [LocalizationKey("globalCaptionNone", "None")]
        None,

        [LocalizationKey("globalCaptioArrayFromBottom", "Array from Bottom")]
        FromBottom,

        [LocalizationKey("globalCaptionArrayFromTop", "Array from Top")]
        FromTop,

        [LocalizationKey("globalCaptionFromBaseStart","From Base Start")]
        FromHigherElementInPairFromBottom,

        [LocalizationKey("globalCaptionFromEnd", "From End End")]
        FromHigherElementInPairFromTop,

        [LocalizationKey("globalCaptionArrayFromCenterOfFrame", "Array from Center of Frame")]
        FromMiddle,
    }
}
