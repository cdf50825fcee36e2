/*
 * Adds each group of a given ConfigurationGroup to the stored list of available groups when no
 * stored group compares equal to it by IsEqualTo. Each syncer gets its own repository instance
 * from GetRepository, which reads the file when the syncer is built. Any exception during the sync
 * is swallowed, and groups saved before the failure stay saved.
 */
using System.Linq;
using ZenveFen.Repository.Repositories.Interfaces;
using ZenveFen.Revit.FramingExtensions4D.Forms.SmartDetails.Model.Configurations;

namespace ZenveFen.Revit.FramingExtensions4D.Forms.SmartDetails.Controllers
{
    public class ConfigurationGroupSyncer
    {
        private readonly IRepositoryWithMaybe<ConfigurationGroupItem> _availableGroupsRepositor =
            ConfigurationsGroupRepository.GetRepository();

        public void SyncAvailableGroups(ConfigurationGroup configurationGroup)
        {
            try
            {
                if (configurationGroup?.Groups?.Any() == true)
                {
                    foreach (var group in configurationGroup.Groups)
                    {
                        // The stored list is read again on every pass, and Save adds to that same
                        // list, so a group repeated in the input is saved only once.
                        if (_availableGroupsRepositor.Get()
                            .All(existing => !existing.IsEqualTo(group)))
                        {
                            // Each Save rewrites the whole XML file, so n new groups cause n
                            // writes.
                            _availableGroupsRepositor.Save(group);
                        }
                    }
                }
            }
            catch
            {
                // ignored
            }
        }
    }
}
