using ZenveFen.Geometry;

namespace ZenveFen.GeometryAnalyzer.GeometryParsers.CutParsing.CutTypes
{
    /// <summary>
    /// The dovetail tenon that a dovetail mortise detail cuts on the beam it joins.
    /// </summary>
    public class TenonFromDovetailMortiseDetail : CutBase
    {
        public double Angle { get; set; }

        public double Bevel { get; set; }

        public double Cone { get; set; }

        public double CrossMeas { get; set; }

        public double CutLength { get; set; }

        public double Depth { get; set; }

        public double MiddlePlane { get; set; }

        public double Offset { get; set; }

        public VectorDirection Orientation { get; set; }

        public double Rotation { get; set; }

        public double Width { get; set; }
    }
}
