namespace ZenveFen.Revit.FramingExtensions4D.Forms.SmartAssemblies.DimensioningConfig
{
    /// <summary>
    /// Where the dimensions of an assembly view are placed: top and left of the view, or no rule.
    /// </summary>
    public enum DimensionPositioningRules
    {
        NoRule,
        TopLeft
    }
}
