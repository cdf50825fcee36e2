namespace ZenveFen.GeometryAnalyzer.ValueObjects
{
    /// <summary>
    /// A profile contour read along the frame's vectors.
    /// </summary>
    public class ProfileByVectors
    {
    }
}
