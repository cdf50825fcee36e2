namespace ZenveFen.GeometryAnalyzer.Models
{
    /// <summary>
    /// A face of an element that cuts are looked for on.
    /// </summary>
    public class FaceInfo
    {
    }
}
