/*
 * Serves one fixed PartOrSheathingConfiguration as the configuration repository, so a split driven
 * through it applies the same configuration whatever layer is asked for.
 */
using ZenveFen.Revit.FramingExtensions4D.Forms.PartConfiguration.VM;
using System.Runtime.CompilerServices;
using ZenveFen.Common;
using ZenveFen.Repository.Common;
using ZenveFen.Revit.FramingExtensions4D.Classes.DataClasses;


namespace ZenveFen.Revit.FramingExtensions4D.Classes.Parts.Split.Modify
{
    public class DummyPartOrSheathingRepository : IPartOrSheathingConfigurationVirtualRepository
    {
        private readonly PartOrSheathingConfiguration _constantConfig;

   
        public DummyPartOrSheathingRepository(PartOrSheathingConfiguration constantConfig)
        {
            _constantConfig = constantConfig;
        }

        /// <summary>
        /// layerConfig is ignored; the value given to the constructor is returned as is, null
        /// included.
        /// </summary>
        public PartOrSheathingConfiguration GetConfiguration(ZenveFen.Revit.FramingExtensions4D.Frame.Layers.HostObjectLayerConfigVM layerConfig)
        {
            return _constantConfig;
        }
    }
}
