/*
 * Declares an empty controller class that holds no state; its only member is a parameterless
 * constructor that does nothing.
 */
using ZenveFen.CollectionExtensions;
using ZenveFen.Repository.Repositories.Interfaces;
using ZenveFen.Revit.FramingExtensions4D.Forms.SmartDetails.Model.Configurations;

namespace ZenveFen.Revit.FramingExtensions4D.Forms.SmartDetails.Controllers
{
    public class ConfigurationGroupsManager
    {
        public ConfigurationGroupsManager()
        {
        }
    }
}
