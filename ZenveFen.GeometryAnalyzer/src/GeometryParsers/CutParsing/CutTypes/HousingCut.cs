namespace ZenveFen.GeometryAnalyzer.GeometryParsers.CutParsing.CutTypes
{
    /// <summary>
    /// A housing: a pocket CutDepth deep into one side, CutLenght long along the beam and CutWidth
    /// across it, DistanceFromReferenceSide from the side's reference edge. The exporters read it
    /// as the seat cut that it is cut like.
    /// </summary>
    public class HousingCut : SeatCut
    {
    }
}
