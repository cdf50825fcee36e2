using ZenveFen.Revit.FramingExtensions4D.Classes.Utils;
using ZenveFen.Revit.WPFStyles.Attributes;
namespace ZenveFen.Revit.FramingExtensions4D.Classes.Joins.CustomFramingJoins.Model
{
    /// <summary>
    /// Every value is explicit, so reordering lines keeps all numbers. A new member needs an unused
    /// value.
    /// </summary>
    public enum JoinItemPossition
    {
        [LocalizationKeyAttribute("globalCaptionStandard", "Standard")]//0
        Standart = 0,

        [LocalizationKeyAttribute("globalCaptionInternalSide1", "Inner Side 1")]
        InternalSide1 = 1,

        [LocalizationKeyAttribute("globalCaptionInternalSide2", "Inner Side 2")]
        InternalSide2 = 2,

        [LocalizationKeyAttribute("globalCaptionExternalSide1", "Outer Side 1")]
        ExternalSide1 = 3,

        [LocalizationKeyAttribute("globalCaptionExternalSide2", "Outer Side 2")]
        ExternalSide2 = 4,

        [LocalizationKeyAttribute("globalCaptionCenterSide1", "Side 1 by Center")]
        CenterSide1 = 5,

        [LocalizationKeyAttribute("globalCaptionCenterSide2", "Side 2 by Center")]
        CenterSide2 = 6,

        [LocalizationKeyAttribute("globalCaptionCenter", "Center")]
        Center = 7,

        /// <summary>
        /// Value 8 is the highest. Its caption key is used exactly as written.
        /// </summary>
        [LocalizationKeyAttribute("globalCaptionCenterSide2xxxx", "Connected Wall's Outside")]
        ConnectedLayerOppositeSideCenter = 8,

        /// <summary>
        /// No fixed position: the item is placed by its alignment.
        /// </summary>
        [LocalizationKeyAttribute("globalCaptionNone", "None")]
        None = 9,

        /// <summary>
        /// At the left of the member; between ridges it counts with the right side's members. The
        /// next free value is 11.
        /// </summary>
        [LocalizationKeyAttribute("globalCaptionLeft", "Left")]
        Left = 10
    }
}
