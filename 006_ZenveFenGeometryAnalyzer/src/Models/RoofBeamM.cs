namespace ZenveFen.GeometryAnalyzer.Models
{
    public class RoofBeamM
    {
    }
}
