namespace ZenveFen.GeometryAnalyzer.GeometryParsers.BeamParsers.Interfaces
{
    public interface IPositionVectorsCalculator
    {
    }
}
