using ZenveFen.Revit.FramingExtensions4D.Forms.PartConfiguration.Model;
using ZenveFen.Revit.FramingExtensions4D.Frame.Layers;

namespace ZenveFen.Revit.FramingExtensions4D.Forms.PartConfiguration.VM
{
    /// <summary>
    /// Gives the part or sheathing configuration that a layer's configuration names.
    /// </summary>
    public interface IPartOrSheathingConfigurationVirtualRepository
    {
        PartOrSheathingConfiguration GetConfiguration(HostObjectLayerConfigVM layerConfig);
    }
}
