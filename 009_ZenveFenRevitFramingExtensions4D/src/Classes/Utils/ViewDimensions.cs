namespace ZenveFen.Revit.FramingExtensions4D.Classes.Utils
{
    /// <summary>
    /// The extents of a view in its own right and up directions.
    /// </summary>
    public class ViewDimensions
    {
    }
}
