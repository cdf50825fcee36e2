namespace ZenveFen.GeometryAnalyzer.Models
{
    /// <summary>
    /// A face of a roof that a roof beam lies against, known by the stable representation of its
    /// reference (what Reference.ParseFromStableRepresentation reads back).
    /// </summary>
    public class RoofFaceM
    {
        public string Guid { get; set; }
    }
}
