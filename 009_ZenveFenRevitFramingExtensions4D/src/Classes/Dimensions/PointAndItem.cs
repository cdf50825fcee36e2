namespace ZenveFen.Revit.FramingExtensions4D.Classes.Dimensions
{
    /// <summary>
    /// A point and the geometry item it comes from.
    /// </summary>
    public class PointAndItem
    {
    }
}
