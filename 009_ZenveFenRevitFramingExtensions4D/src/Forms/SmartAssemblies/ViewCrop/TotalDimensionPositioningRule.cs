namespace ZenveFen.Revit.FramingExtensions4D.Forms.SmartAssemblies.ViewCrop
{
    /// <summary>
    /// Where the total dimensions of an assembly view are placed; the settings keep it and name no
    /// rule yet.
    /// </summary>
    public enum TotalDimensionPositioningRule
    {
    }
}
