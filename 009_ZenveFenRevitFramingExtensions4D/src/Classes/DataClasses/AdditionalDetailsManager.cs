namespace ZenveFen.Revit.FramingExtensions4D.Classes.DataClasses
{
    public class AdditionalDetailsManager
    {
    }
}
