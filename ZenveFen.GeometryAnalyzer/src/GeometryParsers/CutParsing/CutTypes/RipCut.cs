namespace ZenveFen.GeometryAnalyzer.GeometryParsers.CutParsing.CutTypes
{
    /// <summary>
    /// A rip cut along the whole beam on the side at Position: DistanceFromReferenceSide across
    /// that side from its reference edge, Depth deep, inclined at Angle to the side.
    /// </summary>
    public class RipCut : CutBase
    {
        public double Angle { get; set; }

        public double Depth { get; set; }

        public double DistanceFromReferenceSide { get; set; }
    }
}
