namespace ZenveFen.GeometryAnalyzer.GeometryParsers.CutParsing.CutTypes
{
    /// <summary>
    /// An arch cut into one side: CutLenght long along the beam, CutDepth deep at its middle.
    /// </summary>
    public class ArcCut : CutBase
    {
        public double CutDepth { get; set; }

        public double CutLenght { get; set; }
    }
}
