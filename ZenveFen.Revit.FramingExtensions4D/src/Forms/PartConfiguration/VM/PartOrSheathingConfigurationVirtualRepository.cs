using ZenveFen.Revit.FramingExtensions4D.Frame.Layers;

namespace ZenveFen.Revit.FramingExtensions4D.Forms.PartConfiguration.VM
{
    /// <summary>
    /// Gives the configuration that a layer's configuration names, from the saved sheathing
    /// configurations for a sheathing layer and from the saved part configurations for any other.
    /// </summary>
    public class PartOrSheathingConfigurationVirtualRepository : IPartOrSheathingConfigurationVirtualRepository
    {
        public PartOrSheathingConfiguration GetConfiguration(HostObjectLayerConfigVM layerConfig)
        {
            if (layerConfig.FramingLayerType.IsSheathing())
            {
                return new PartOrSheathingConfiguration(
                    PartOrSheathingConfigurationVmRepository<SheathingConfigurationVM>.GetRepository().GetConfiguration(layerConfig),
                    null, layerConfig.FramingLayerType);
            }
            return new PartOrSheathingConfiguration(
                null, PartOrSheathingConfigurationVmRepository<PartConfigurationVM>.GetRepository().GetConfiguration(layerConfig),
                layerConfig.FramingLayerType);
        }
    }
}
