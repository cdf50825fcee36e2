/*
 * Holds the list of configuration group items that the repository reads from and writes to XML.
 * ContainsGroup treats an item with Id "-1" as contained when the list is null or empty. Otherwise
 * it matches by IsEqualTo, and a null item gives false.
 */
using System.Collections.Generic;
using System.Linq;

namespace ZenveFen.Revit.FramingExtensions4D.Forms.SmartDetails.Model.Configurations
{
    public class ConfigurationGroup
    {
        public List<ConfigurationGroupItem> Groups { get; set; } = new List<ConfigurationGroupItem>();

        public ConfigurationGroup()
        {
        }

        public bool ContainsGroup(ConfigurationGroupItem group)
        {
            if (group != null && group.Id == "-1")
            {
                if (Groups == null || !Groups.Any())
                {
                    return true;
                }
            }

            if (group == null || Groups == null)
            {
                return false;
            }

            return Groups.Any(x => x.IsEqualTo(group));
        }
    }
}
