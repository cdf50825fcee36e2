using ZenveFen.Revit.WPFStyles.Attributes;

namespace ZenveFen.Revit.FramingExtensions4D.Classes.Joins.CustomFramingJoins.Model
{
    /// <summary>
    /// Values are implicit, from External as 0 to OppositeSideOfConnectedWall as 10, then None. Inserting a
    /// member shifts every later value, so stored numbers would then read as a different position.
    /// </summary>
    public enum JoinItemRotatedPositionType
    {
        [LocalizationKeyAttribute("globalCaptionExternalSide", "External")]
        External,

        [LocalizationKeyAttribute("globalCaptionInternalSide", "Internal")]
        Internal,

        [LocalizationKeyAttribute("globalCaptionCenterSide", "Center")]
        Center,

        [LocalizationKeyAttribute("globalCaptionAutomaticSide", "Near Connected Wall")]
        Automatic,

        [LocalizationKeyAttribute("globalCaptionAutomaticDepthByJoiningSide", "Near Connected Wall + Depth")]
        AutomaticDepthByJoining,

        [LocalizationKeyAttribute("globalCaptionExternalOutside", "External Outside")]
        ExternalOutside,

        [LocalizationKeyAttribute("globalCaptionInternalOutside", "Internal Outside")]
        InternalOutside,

        [LocalizationKeyAttribute("globalCaptionCenterExternal", "Center External")]
        CenterExternal,

        [LocalizationKeyAttribute("globalCaptionCenterInternal", "Center Internal")]
        CenterInternal,

        [LocalizationKeyAttribute("globalCaptionOutsideByJoiningSide", "Outside Near Connected Wall")]
        OutsideNearConnectedWall,
        
        [LocalizationKeyAttribute("globalCaptionOppositeSideOfConnectedWall", "Opposite Side Of Connected Wall")]
        OppositeSideOfConnectedWall,

        /// <summary>No rotated position chosen (11, after the others, so stored numbers keep their meaning).</summary>
        [LocalizationKeyAttribute("globalCaptionNone", "None")]
        None
    }
}
