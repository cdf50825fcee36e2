namespace ZenveFen.Revit.FramingExtensions4D.Classes.Intersect
{
    public class ProfileIntersectionProvider : IProfileIntersectionProvider
    {
    }
}
