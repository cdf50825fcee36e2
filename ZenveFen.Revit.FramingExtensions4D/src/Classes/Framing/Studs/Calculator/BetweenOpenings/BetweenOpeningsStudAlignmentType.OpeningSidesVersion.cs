namespace ZenveFen.Revit.FramingExtensions4D.Classes.Framing.Studs.Calculator.BetweenOpenings
{
    using ZenveFen.Revit.FramingExtensions4D.Classes.Utils;

    /// <summary>
    /// None is 0, so unset settings apply no alignment. Renaming any member, including
    /// AlignWithOpeningKinAxis, changes its string form from Enum.ToString and parsing by name.
    /// </summary>
    public enum BetweenOpeningsStudAlignmentType
    {
        [Localized("globalCaptionNone", "None")]
        None,

        /// <summary>
        /// Align with right side of the opening on the left and left side of the opening on the right
        /// </summary>
        [Localized("globalCaptionAlignWithOpeningSides", "Opening - Right Side")]
        AlignWithOpeningSides,

        /// <summary>
        /// Align with right side of king stud on the left nd left side of king stud on the right
        /// </summary>
        [Localized("globalCaptionAlignWithKingSides", "Right King - Left Side")]
        AlignWithOpeningKingSides,

        /// <summary>
        /// Align with axis of the king stud
        /// </summary>
        [Localized("globalCaptionAlignWithKingAxis", "Right King - Axis")]
        AlignWithOpeningKinAxis
    }
}
