namespace ZenveFen.Revit.FramingExtensions4D.Forms.SmartAssemblies
{
    /// <summary>
    /// Where the dimensions of rebars in a view are placed: bottom and right, top and left, or by
    /// the nearest volume of the host.
    /// </summary>
    public enum RebarDimensionPositioningRules
    {
        BottomRight,
        TopLeftRule,
        NearestVolume
    }
}
