using ZenveFen.ElementUtils;

namespace ZenveFen.GeometryAnalyzer.Models
{
    /// <summary>
    /// A roof beam as the roof analysis finds it: its kind, and the roof faces it lies between.
    /// </summary>
    public class RoofBeamM
    {
        public RoofBeamType RoofbeamType { get; set; }

        public RoofFaceM LeftFace { get; set; }

        public RoofFaceM RightFace { get; set; }
    }
}
