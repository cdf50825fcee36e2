namespace ZenveFen.Revit.FramingExtensions4D.Frame.Layers
{
    public class HostObjectLayerForConfig
    {
    }
}
