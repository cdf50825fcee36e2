namespace ZenveFen.GeometryAnalyzer.Models
{
    /// <summary>
    /// The corner points of an element, measured in its frame.
    /// </summary>
    public class BoundaryPointsByFrame
    {
    }
}
