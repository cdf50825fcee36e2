namespace ZenveFen.Revit.FramingExtensions4D.Classes.DataClasses
{
    /// <summary>
    /// How framing is laid out: along a line, where no opening element gives it its place.
    /// </summary>
    public enum FrameLayoutType
    {
        LINEAR
    }
}
