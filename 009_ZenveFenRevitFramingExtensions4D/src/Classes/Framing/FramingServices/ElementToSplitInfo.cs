namespace ZenveFen.Revit.FramingExtensions4D.Classes.Framing.FramingServices
{
    public class ElementToSplitInfo
    {
    }
}
