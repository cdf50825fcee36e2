/*
 * Defines string constants used as localization keys for the opening settings pages. Each value
 * comes from nameof, so renaming a constant also changes the key it looks up, and the localization
 * resources must then carry the new name. The keys cover the window, door and join framing
 * captions, the rotation and preassembly options, the trimmer and king tabs, and the bottom
 * cripple options.
 */
namespace ZenveFen.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.ViewModel.Openings
{
    /// <summary>
    /// The localization keys of the opening settings pages; each key is its own name.
    /// </summary>
    public static class globalConstants
    {
        /// <summary>
        /// These two keys use the "rule" prefix, while all the others start with "globalCaption".
        /// </summary>
        public const string ruleWidth = nameof(ruleWidth);
        public const string ruleDepth = nameof(ruleDepth);
        public const string globalCaptionWindowWindowJoinFraming = nameof(globalCaptionWindowWindowJoinFraming);
        public const string globalCaptionWindowFraming = nameof(globalCaptionWindowFraming);
        public const string globalCaptionUseForAllTrimmers = nameof(globalCaptionUseForAllTrimmers);
        public const string globalCaptionTypeWWJoin = nameof(globalCaptionTypeWWJoin);
        public const string globalCaptionTypeWDJoin = nameof(globalCaptionTypeWDJoin);
        public const string globalCaptionRotate90 = nameof(globalCaptionRotate90);
        public const string globalCaptionRotate180 = nameof(globalCaptionRotate180);
        public const string globalCaptionPreassembled = nameof(globalCaptionPreassembled);
        public const string globalCaptionOpeningFraming = nameof(globalCaptionOpeningFraming);
        public const string globalCaptionMainTypeOfTrimmers = nameof(globalCaptionMainTypeOfTrimmers);
        public const string globalCaptionKingTabName = nameof(globalCaptionKingTabName);
        public const string globalCaptionIncludeOpeningSideOffsets = nameof(globalCaptionIncludeOpeningSideOffsets);
        public const string globalCaptionDoorWindowJoinFraming = nameof(globalCaptionDoorWindowJoinFraming);
        public const string globalCaptionDoorFraming = nameof(globalCaptionDoorFraming);
        /// <summary>
        /// The bottom cripple keys cover stud spacing, number of studs, distribution by spacing,
        /// the caption itself, and alignment with the top cripples.
        /// </summary>
        public const string globalCaptionBottomCrippleStudSpacing = nameof(globalCaptionBottomCrippleStudSpacing);
        public const string globalCaptionBottomCrippleNumberOfStuds = nameof(globalCaptionBottomCrippleNumberOfStuds);
        public const string globalCaptionBottomCrippleDistributeBySpacing = nameof(globalCaptionBottomCrippleDistributeBySpacing);
        public const string globalCaptionBottomCripple = nameof(globalCaptionBottomCripple);
        public const string globalCaptionAlignBottomCripplesWithTopCripples = nameof(globalCaptionAlignBottomCripplesWithTopCripples);
    }
}
