using ZenveFen.Geometry;

namespace ZenveFen.GeometryAnalyzer.GeometryParsers.CutParsing.CutTypes
{
    /// <summary>
    /// A dovetail mortise into one side of the beam.
    /// </summary>
    public class DovetailMortise : CutBase
    {
        public double AddDepth { get; set; }

        public double Angle { get; set; }

        public double Cone { get; set; }

        public double CrossMeas { get; set; }

        public double CutDepth { get; set; }

        public double CutLength { get; set; }

        public double CutWidth { get; set; }

        public double DistanceFromReferenceSide { get; set; }

        public double FlankAngle { get; set; }

        public double MiddlePlane { get; set; }

        public double Offset { get; set; }

        /// <summary>
        /// The edge of the side that the mortise is measured across from: 0 the lower (Qmin), 1
        /// the upper (Qmax), as the Hundegger file numbers them.
        /// </summary>
        public int ReferenceEdge { get; set; }

        public VectorDirection Orientation { get; set; }

        public double Rotation { get; set; }

        public TenonShape Shape { get; set; }
    }
}
