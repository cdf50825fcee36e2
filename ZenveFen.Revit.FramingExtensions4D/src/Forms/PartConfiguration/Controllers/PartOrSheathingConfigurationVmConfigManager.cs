/*
 * Binds the generic tree configuration manager to part or sheathing configurations of type T. It
 * gives the base a factory that wraps each configuration in a
 * PartOrSheathingConfigurationTreeWindowVM<T>, and passes on the window, Revit document,
 * repository and optional configuration name.
 */
using ZenveFen.CommonControls.UI.TreeConfiguration;
using ZenveFen.CommonControls.UI.TreeConfiguration.Configuration;
using ZenveFen.Repository.Configuration;
using ZenveFen.Repository.Repositories.Implementations;
using ZenveFen.Revit.FramingExtensions4D.Forms.PartConfiguration.VM;
using Autodesk.Revit.DB;

namespace ZenveFen.Revit.FramingExtensions4D.Forms.PartConfiguration.Controllers
{
    public class PartOrSheathingConfigurationVmConfigManager<T> : GenericConfigManager<T, PartOrSheathingConfigurationTreeWindowVM<T>>   where T : class, IXmlConfiguration, IXmlConfigurationWithPersistance<T>, new()
    {
        /// <summary>
        /// The view model lambda is all this class adds to the base. activateConfiguration defaults
        /// to an empty string.
        /// </summary>
        public PartOrSheathingConfigurationVmConfigManager(TreeConfigMainWindow form, Document doc, GenericRepository<T> repository, string activateConfiguration = "") : base(repository, x => new PartOrSheathingConfigurationTreeWindowVM<T>(x), form, doc, activateConfiguration)
        { }
    }
}
