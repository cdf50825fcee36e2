namespace ZenveFen.Revit.FramingExtensions4D.Frame
{
    public class FrameDetailsConfigurationRepository
    {
    }
}
