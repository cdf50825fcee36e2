/*
 * Modes for spacing cripples: centered, from start or end, by maximum spacing, or by panel.
 */
namespace ZenveFen.Revit.FramingExtensions4D.Classes.DataClasses.Opening
{
    public enum CrippleSpacingType
    {
        Centered,
        FromStart,
        FromEnd,
        OffsetFromStart,
        MaxSpacing,
        CenteredMaxSpacing,
        CenteredCripple,
        PanelCount,
        CentreOnPanel,
        CentredWithPanelCount,
    }
}
