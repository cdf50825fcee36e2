using ZenveFen.Geometry;

namespace ZenveFen.GeometryAnalyzer.GeometryParsers.CutParsing.CutTypes
{
    /// <summary>
    /// A tenon at one end of the beam (Orientation): Length long from its shoulder, Width wide and
    /// Depth high, StartDepth below the reference side and DistanceFromReferenceSide from its
    /// reference edge. DistanceFromStart1 is where its shoulder lies.
    /// </summary>
    public class Tenon : CutBase
    {
        public double Angle { get; set; }

        public double Bevel { get; set; }

        public double CrossMeas { get; set; }

        public double Depth { get; set; }

        public double DistanceFromReferenceSide { get; set; }

        public double Length { get; set; }

        public double Offset { get; set; }

        public VectorDirection Orientation { get; set; }

        public double Radius { get; set; }

        public double Rotation { get; set; }

        public TenonShape Shape { get; set; }

        public double StartDepth { get; set; }

        public double Width { get; set; }
    }
}
