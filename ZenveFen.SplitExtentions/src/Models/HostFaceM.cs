using ZenveFen.GeometryAnalyzer.ValueObjects;

namespace ZenveFen.SplitExtentions.Models
{
    /// <summary>
    /// A face of a host: what identifies it, and its vectors (its normal and the directions along it).
    /// </summary>
    public class HostFaceM
    {
        public FaceM FaceI { get; set; }

        public FrameVectorBase FaceVectors { get; set; }
    }
}
