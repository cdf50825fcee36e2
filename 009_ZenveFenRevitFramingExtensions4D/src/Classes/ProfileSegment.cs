namespace ZenveFen.Revit.FramingExtensions4D.Classes
{
    public class ProfileSegment
    {
    }
}
