using ZenveFen.Geometry;

namespace ZenveFen.GeometryAnalyzer.GeometryParsers.CutParsing.CutTypes
{
    /// <summary>
    /// A brace shoulder at one end of the beam (Orientation): a cut at Angle, Depth1 and Depth2
    /// deep.
    /// </summary>
    public class BraceShoulder : CutBase
    {
        public double Angle { get; set; }

        public double Depth1 { get; set; }

        public double Depth2 { get; set; }

        public VectorDirection Orientation { get; set; }

        public bool SplinterFree { get; set; }
    }
}
