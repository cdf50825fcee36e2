/*
 * Alignment choices for a custom join item, each with a LocalizationKeyAttribute key and caption;
 * None is zero and the rest follow as 1 to 5.
 */
using ZenveFen.Revit.WPFStyles.Attributes;
namespace ZenveFen.Revit.FramingExtensions4D.Classes.Joins.CustomFramingJoins.Model
{
    public enum JoinItemAllignType
    {
        [LocalizationKeyAttribute("cNone", "None")]
        None = 0,

        [LocalizationKeyAttribute("globalCaptionAttachToPrevious", "Previous End")]
        AttachToPrevious,

        [LocalizationKeyAttribute("globalCaptionAttachToNext", "Next Start")]
        AttachToNext,

        [LocalizationKeyAttribute("globalCaptionAttachJoinWithPrevious", "Previous Start")]
        JoinWithPrevious,

        [LocalizationKeyAttribute("globalCaptionAttachToCoreInside", "Core Inside")]
        JoinCoreInside,

        /// <summary>
        /// The blank line below does not detach this attribute; it still applies to
        /// JoinWithCoreOutside, value 5.
        /// </summary>
        [LocalizationKeyAttribute("globalCaptionAttachToCoreOutside", "Core Outside")]

        JoinWithCoreOutside
    }
}
