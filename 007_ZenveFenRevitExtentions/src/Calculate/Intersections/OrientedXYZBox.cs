namespace ZenveFen.Revit.Extentions.Calculate.Intersections
{
    public class OrientedXYZBox
    {
    }
}
