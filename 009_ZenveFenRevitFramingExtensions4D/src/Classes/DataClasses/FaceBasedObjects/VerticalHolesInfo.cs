namespace ZenveFen.Revit.FramingExtensions4D.Classes.DataClasses.FaceBasedObjects
{
    public class VerticalHolesInfo
    {
    }
}
