namespace ZenveFen.Revit.FramingExtensions4D.Classes.Bounding
{
    public class PolygonBoxXYZ
    {
    }
}
