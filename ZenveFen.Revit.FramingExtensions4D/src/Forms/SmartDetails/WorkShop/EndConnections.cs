namespace ZenveFen.Revit.FramingExtensions4D.Forms.SmartDetails.WorkShop
{
    /// <summary>
    /// The joins at an end of a framing member: free, T, L and their butt variants.
    /// </summary>
    public enum EndConnections
    {
        Free,
        T,
        TB,
        V,
        LI,
        LBI,
        LO,
        LBO
    }
}
