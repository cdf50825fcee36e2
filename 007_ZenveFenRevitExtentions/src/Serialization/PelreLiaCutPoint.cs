namespace ZenveFen.Revit.Extentions.Serialization
{
    public class PelreLiaCutPoint
    {
    }
}
