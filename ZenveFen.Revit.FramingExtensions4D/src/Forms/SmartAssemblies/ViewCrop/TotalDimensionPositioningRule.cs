namespace ZenveFen.Revit.FramingExtensions4D.Forms.SmartAssemblies.ViewCrop
{
    /// <summary>
    /// Where the total dimensions of an assembly view are placed; the settings keep it and name no
    /// rule yet (NoRule, as DimensionPositioningRules, is what the settings hold and store).
    /// </summary>
    public enum TotalDimensionPositioningRule
    {
        NoRule
    }
}
