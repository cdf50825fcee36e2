using System.Collections.Generic;
using System.IO;
using System.Linq;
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
        private List<DeserializedObjectFromFile<T>> _offered;

        public ModifySingePartOrSheathingConfigurationVmRepository(PartOrSheathingConfiguration configuration)
        {
            _configuration = configuration;
        }

        /// <summary>Replaces the configurations offered; the window, reading the folder again, keeps them (and adds those saved as new).</summary>
        public IEnumerable<DeserializedObjectFromFile<T>> SetConfigurations
        {
            set => Configurations = _offered = value.ToList();
        }

        protected override IEnumerable<DeserializedObjectFromFile<T>> OnAllConfigurationsWasReadFromRepository(IEnumerable<DeserializedObjectFromFile<T>> configs) =>
            _offered?.Concat(configs.Where(c => _offered.All(o => o.Item?.ConfigurationName != c.Item?.ConfigurationName))) ?? configs;

        /// <summary>The window starts at the configuration kept with the part.</summary>
        public override T GetDefaultConfigItem() => _configuration.SheathingConfiguration as T ?? _configuration.PanelingConfiguration as T;

        /// <summary>
        /// The configuration kept with the part, as it is now; once others are offered, the one offered
        /// under the folder's default name, which the window's OK sets to the one chosen.
        /// </summary>
        public DeserializedObjectFromFile<T> GetDefaultConfig()
        {
            var name = DefaultConfigurationNameProvider.GetDefaultConfigInfo(GetPath()).ConfigurationName;
            var chosen = _offered == null ? null : Configurations.FirstOrDefault(x => x.Item != null && x.Item.ConfigurationName == name);
            var item = GetDefaultConfigItem();
            return chosen ?? new DeserializedObjectFromFile<T>(item, Path.Combine(GetPath(), item?.ConfigurationName + ".xml"));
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
