namespace ZenveFen.Revit.FramingExtensions4D.Classes.Features.VirtualLayers.AddVirtualLayerProjectSettings
{
    public class ProjectVirtualLayerSettingsManager
    {
    }
}
