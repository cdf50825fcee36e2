namespace ZenveFen.GeometryAnalyzer.GeometryParsers.CutParsing.CutTypes
{
    /// <summary>
    /// A housing: a pocket CutDepth deep into one side, CutLenght long along the beam and CutWidth
    /// across it, DistanceFromReferenceSide from the side's reference edge.
    /// </summary>
    public class HousingCut : CutBase
    {
        public double Angle { get; set; }

        public double Bevel { get; set; }

        public double CutDepth { get; set; }

        public double CutLenght { get; set; }

        public double CutWidth { get; set; }

        public double DistanceFromReferenceSide { get; set; }

        public double RotationAngle { get; set; }
    }
}
