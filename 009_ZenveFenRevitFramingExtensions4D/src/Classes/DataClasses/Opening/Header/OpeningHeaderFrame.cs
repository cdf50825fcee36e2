namespace ZenveFen.Revit.FramingExtensions4D.Classes.DataClasses.Opening.Header
{
    public class OpeningHeaderFrame
    {
    }
}
