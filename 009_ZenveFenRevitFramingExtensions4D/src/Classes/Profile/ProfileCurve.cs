namespace ZenveFen.Revit.FramingExtensions4D.Classes.Profile
{
    public class ProfileCurve
    {
    }
}
