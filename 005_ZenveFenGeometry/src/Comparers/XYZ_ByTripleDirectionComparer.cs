namespace ZenveFen.Geometry.Comparers
{
    public class XYZ_ByTripleDirectionComparer
    {
    }
}
