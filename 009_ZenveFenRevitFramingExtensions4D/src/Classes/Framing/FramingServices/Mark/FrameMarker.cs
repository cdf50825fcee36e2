namespace ZenveFen.Revit.FramingExtensions4D.Classes.Framing.FramingServices.Mark
{
    public class FrameMarker
    {
    }
}
