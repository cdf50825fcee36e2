namespace ZenveFen.Revit.FramingExtensions4D.Classes.DataClasses.Profile
{
    public class BottomProfileModel
    {
    }
}
