namespace ZenveFen.Revit.FramingExtensions4D.Classes.WorkShop
{
    /// <summary>
    /// On which side of a frame a dimension line stands.
    /// </summary>
    public enum FrameDimensionPositionType
    {
        Top,
        Bottom,
        Left,
        Right,
    }
}
