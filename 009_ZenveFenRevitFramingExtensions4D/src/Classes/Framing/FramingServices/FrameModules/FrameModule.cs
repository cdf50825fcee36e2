namespace ZenveFen.Revit.FramingExtensions4D.Classes.Framing.FramingServices.FrameModules
{
    public class FrameModule
    {
    }
}
