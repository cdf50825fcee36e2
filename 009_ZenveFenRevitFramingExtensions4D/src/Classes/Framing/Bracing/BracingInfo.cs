namespace ZenveFen.Revit.FramingExtensions4D.Classes.Framing.Bracing
{
    public class BracingInfo
    {
    }
}
