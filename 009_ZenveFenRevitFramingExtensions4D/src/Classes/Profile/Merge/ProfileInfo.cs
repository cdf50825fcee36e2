namespace ZenveFen.Revit.FramingExtensions4D.Classes.Profile.Merge
{
    public class ProfileInfo
    {
    }
}
