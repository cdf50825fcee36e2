namespace ZenveFen.Revit.FramingExtensions4D.Classes.Dimensions
{
    /// <summary>
    /// The orientation of a tag.
    /// </summary>
    public enum TagOrientation
    {
        Horizontal,
        Vertical,
    }
}
