using System.Collections.Generic;
using System.IO;
using ZenveFen.Repository.Common;
using ZenveFen.Repository.Configuration;

namespace ZenveFen.Revit.FramingExtensions4D.Forms.PartConfiguration.VM
{
    /// <summary>
    /// The configurations offered when one part's split is modified: the configuration kept with
    /// the part (its sheathing or its part half, as T is) first, then those the caller sets.
    /// </summary>
    public class ModifySingePartOrSheathingConfigurationVmRepository<T> : PartOrSheathingConfigurationVmRepository<T> where T : class, IXmlConfiguration
    {
        private readonly PartOrSheathingConfiguration _configuration;

        public ModifySingePartOrSheathingConfigurationVmRepository(PartOrSheathingConfiguration configuration)
        {
            _configuration = configuration;
        }

        /// <summary>Replaces the configurations offered.</summary>
        public IEnumerable<DeserializedObjectFromFile<T>> SetConfigurations
        {
            set => Configurations = value;
        }

        /// <summary>The configuration kept with the part, as it is now.</summary>
        public DeserializedObjectFromFile<T> GetDefaultConfig()
        {
            var item = _configuration.SheathingConfiguration as T ?? _configuration.PanelingConfiguration as T;
            return new DeserializedObjectFromFile<T>(item, Path.Combine(GetPath(), item?.ConfigurationName + ".xml"));
        }

        /// <summary>
        /// A configuration read back from what a part keeps: the division profiles that it names are
        /// looked up in the document again.
        /// </summary>
        public static void OnDeserializedFillNeededData(T configuration)
        {
            (configuration as SheathingConfigurationVM)?.UpdateDivisionProfileInfo();
            (configuration as PartConfigurationVM)?.UpdateDivisionProfileInfo();
        }
    }
}
