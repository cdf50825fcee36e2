/*
 * Lists the sides or corner connections where bays are placed: both sides, the start side, the end
 * side, and several L-shaped connections. Each member carries a localized caption.
 */
namespace ZenveFen.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.ViewModel.Noggings
{
    using ZenveFen.Revit.FramingExtensions4D.Classes.Utils;

    public enum BaysPossitionType
    {
        [Localized("globalCaptionBaysPossitionTypeBoth", "Both")]
        BothSides,

        [Localized("globalCaptionBaysPossitionTypeStart", "Start")]
        StartSide,

        [Localized("globalCaptionBaysPossitionTypeEnd", "End")]
        EndSide,

        /// <summary>
        /// The remaining members cover L corner and L butt connections. Each comes as a plain form
        /// plus inner-corner and outer-corner variants.
        /// </summary>
        [Localized("globalCaptionLConnection", "L Corner")]
        LCorner,

        [Localized("globalCaptionLConnectionOuter", "L - Outer Corner")]
        LOuterCorner,

        [Localized("globalCaptionLConnectionInner", "L - Inner Corner")]
        LInnerCorner,

        [Localized("globalCaptionLButtConnection", "L Butt")]
        LButt,

        [Localized("globalCaptionLButtConnectionInner", "L Butt - Inner Corner")]
        LButtInnerCorner,

        [Localized("globalCaptionLButtConnectionOuter", "L Butt - Outer Corner")]
        LButtOuterCorner,
    }
}
