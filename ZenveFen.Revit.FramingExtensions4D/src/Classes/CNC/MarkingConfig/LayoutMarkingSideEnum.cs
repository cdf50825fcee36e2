/*
 * Lists the sides a layout marking can be placed on, each paired with a localization key and a
 * default caption for display.
 */
using ZenveFen.Revit.WPFStyles.Attributes;

namespace ZenveFen.Revit.FramingExtensions4D.Classes.CNC.MarkingConfig
{
    /// <summary>
    /// Values are implicit, so reordering changes stored meanings.
    /// </summary>
    public enum LayoutMarkingSideEnum
    {
        /// <summary>
        /// Left takes the implicit value 0 and each later member adds one, so Top is 4 and Convex
        /// is 9.
        /// </summary>
        [LocalizationKey("globalCaptionLeft", "Left", "")] Left,
        [LocalizationKey("globalCaptionRight", "Right", "")] Right,
        [LocalizationKey("globalCaptionInner", "Inner", "")] Inner,
        [LocalizationKey("globalCaptionOuter", "Outer", "")] Outer, 
        [LocalizationKey("globalCaptionTop", "Top", "")] Top,
        [LocalizationKey("globalCaptionBottom", "Bottom", "")] Bottom,
        [LocalizationKey("globalCaptionCommon", "Common", "")] Common,
        [LocalizationKey("globalCaptionBoth", "Both", "")] Both,
        [LocalizationKey("globalCaptionConcave", "Concave", "")] Concave,
        [LocalizationKey("globalCaptionConvex", "Convex", "")] Convex,
    }
}
