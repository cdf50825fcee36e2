namespace ZenveFen.Revit.FramingExtensions4D.Classes.WorkShop
{
    /// <summary>
    /// The direction that a frame dimension measures.
    /// </summary>
    public enum FrameDimensionType
    {
        Horizontal,
        Vertical,
    }
}
