namespace ZenveFen.ElementUtils.StorageClasses
{
    public class PointAndElement
    {
    }
}
