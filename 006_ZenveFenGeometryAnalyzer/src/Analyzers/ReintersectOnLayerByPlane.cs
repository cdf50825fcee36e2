namespace ZenveFen.GeometryAnalyzer.Analyzers
{
    public class ReintersectOnLayerByPlane
    {
    }
}
