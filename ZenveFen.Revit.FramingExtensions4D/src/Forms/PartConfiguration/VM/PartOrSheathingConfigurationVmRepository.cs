using System.Linq;
using ZenveFen.Repository.Configuration;
using ZenveFen.Repository.Repositories.Implementations;
using ZenveFen.Revit.FramingExtensions4D.Frame.Layers;

namespace ZenveFen.Revit.FramingExtensions4D.Forms.PartConfiguration.VM
{
    /// <summary>
    /// The part or sheathing configurations of a kind, read from their files: the sheathing
    /// configurations from the sheathing folder, the part configurations from the part folder.
    /// </summary>
    public class PartOrSheathingConfigurationVmRepository<T> : GenericRepository<T> where T : class, IXmlConfiguration
    {
        public PartOrSheathingConfigurationVmRepository() : base(true)
        {
        }

        /// <summary>The configurations of the kind as their folder holds them now.</summary>
        public static PartOrSheathingConfigurationVmRepository<T> GetRepository()
        {
            return new PartOrSheathingConfigurationVmRepository<T>();
        }

        public override string GetPath()
        {
            return typeof(T) == typeof(SheathingConfigurationVM)
                ? GLOBAL_PARAMETERS.GetSplitSheathingPartsConfigPath()
                : GLOBAL_PARAMETERS.GetSplitPartsConfigPath();
        }

        /// <summary>
        /// The configuration that the layer's configuration names: by its id, else by its name;
        /// null when there is none.
        /// </summary>
        public T GetConfiguration(HostObjectLayerConfigVM layerConfig)
        {
            var configurations = Configurations.Select(x => x.Item).Where(x => x != null).ToList();
            return configurations.FirstOrDefault(x => x.GUID == layerConfig.SheathingConfigurationGUID)
                   ?? configurations.FirstOrDefault(x => x.ConfigurationName == layerConfig.SheathingConfigurationName);
        }
    }
}
