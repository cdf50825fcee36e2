namespace ZenveFen.Revit.FramingExtensions4D.Classes.Dimensions
{
    /// <summary>
    /// The two points of a view's geometry that lie farthest apart along a direction.
    /// </summary>
    public class MostDistantPointsInView
    {
    }
}
