using ZenveFen.Geometry;

namespace ZenveFen.GeometryAnalyzer.GeometryParsers.CutParsing.CutTypes
{
    /// <summary>
    /// A simple scarf joint at one end of the beam (Orientation: Negative at the start, else at
    /// the end): Length long from DistanceFromStart1, cut DepthAtReferenceEdge deep at the
    /// reference side and DepthAtOpositeReferenceSide at the opposite side, with up to two
    /// drillings of the given diameters.
    /// </summary>
    public class SimpleScarf : CutBase
    {
        public double DepthAtOpositeReferenceSide { get; set; }

        public double DepthAtReferenceEdge { get; set; }

        public double DrillingDiameter1 { get; set; }

        public double DrillingDiameter2 { get; set; }

        public double Length { get; set; }

        public VectorDirection Orientation { get; set; }
    }
}
