namespace ZenveFen.Revit.FramingExtensions4D.Classes.Utils
{
    public class LocalizedDescriptionAttribute : System.Attribute
    {
    }
}
