/*
 * Lists the kinds of framing configuration, each tagged with a LocalizationKey that pairs a
 * resource key with a fallback caption for display. Values follow declaration order from zero, so
 * inserting or reordering members shifts the number of every later member.
 */
namespace ZenveFen.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.Config
{
    using ZenveFen.Revit.WPFStyles.Attributes;

    /// <summary>
    /// Captions come from LocalizationKey. Wood is shown to users as "Frame".
    /// </summary>
    public enum ConfigurationType
    {
        [LocalizationKey("enumFrameLayerTypeFrame", "Frame")]
        Wood,

        [LocalizationKey("enumValueSteelFrame", "Steel Frame")]
        Steel,

        [LocalizationKey("enumWoodLog", "Wood Log")]
        WoodLog,

        /// <summary>
        /// WoodNailer is captioned Vertical Nailer, while HorizontalNailer further down has its own
        /// member and caption.
        /// </summary>
        [LocalizationKey("enumFrameLayerTypeNailer", "Vertical Nailer")]
        WoodNailer,

        [LocalizationKey("enumFrameLayerTypeSiding", "Horizontal Siding")]
        Siding,

        /// <summary>
        /// The member is named Batting but is captioned Batten.
        /// </summary>
        [LocalizationKey("enumFrameLayerTypeBatting", "Batten")]
        Batting,

        /// <summary>
        /// NONE sits between real types with value 6. Wood, at zero, is therefore the default, not
        /// NONE.
        /// </summary>
        [LocalizationKey("enumValueInvalid", "-- None --")]
        NONE,

        /// <summary>
        /// SecondaryFrame is 7, after NONE, so a check such as value &lt; NONE does not pick out
        /// every real type.
        /// </summary>
        [LocalizationKey("enumFrameLayerTypeSecondaryFrame", "Secondary Frame")]
        SecondaryFrame,

        [LocalizationKey("enumFrameLayerTypeVerticalSiding", "Vertical Siding")]
        VerticalSiding,

        [LocalizationKey("enumValueFloor", "Floor")]
        Floor,

        [LocalizationKey("enumValueCustomBoundaryLayers", "Custom Boundary Layers")]
        CUSTOMBOUNDARYLAYERS,

        [LocalizationKey("enumValuePerimetersAndOpenings", "Perimeters and Openings")]
        PerimetersAndOpenings,

        [LocalizationKey("enumValueSingleHeader", "Single Header")]
        SingleHeader,

        [LocalizationKey("enumFrameLayerTypeHorizontalNailer", "Horizontal Nailer")]
        HorizontalNailer,

        [LocalizationKey("enumFrameLayerTypeNailerHorizontalWithDoubleStud", "Horizontal Nailer with Double Stud")]
        NailerHorizontalWithDoubleStud,

        /// <summary>
        /// SheathingMembers is last at 15, so appending after it leaves existing values unchanged.
        /// </summary>
        [LocalizationKey("enumFrameLayerTypeSheathingMembers", "Sheathing Members")]
        SheathingMembers
    }
}
