namespace ZenveFen.GeometryAnalyzer.Models
{
    /// <summary>
    /// A possible cut found on an element, before it is worked out into a cut.
    /// </summary>
    public class CutInfo
    {
    }
}
