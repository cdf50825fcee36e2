/*
 * Repository variant whose Get returns a copy of the stored groups with the not-assigned item
 * placed first. Because it works on a copy, that item never reaches the stored list or the file.
 * Lookups by name, Save and Delete still act on the stored list only.
 */
using System.Collections.Generic;
using System.Linq;
using ZenveFen.Revit.FramingExtensions4D.Forms.SmartDetails.Model.Configurations;

namespace ZenveFen.Revit.FramingExtensions4D.Forms.SmartDetails.Controllers
{
    public class ConfigurationsGroupRepositoryWithNoneAndNotAssigned : ConfigurationsGroupRepository
    {
        private ConfigurationsGroupRepositoryWithNoneAndNotAssigned()
        {
        }

        public new static ConfigurationsGroupRepositoryWithNoneAndNotAssigned GetRepository()
        {
            return new ConfigurationsGroupRepositoryWithNoneAndNotAssigned();
        }

        public override List<ConfigurationGroupItem> Get()
        {
            List<ConfigurationGroupItem> result = base.Get().ToList();

            result.Insert(0, ConfigurationGroupItem.GetNotAssignedItem());

            return result;
        }
    }
}
