/*
 * Variant of the part or sheathing configuration manager that keeps the window's delete and rename
 * buttons disabled, applying this again after every control refresh done by the base.
 */
using ZenveFen.CommonControls.UI.TreeConfiguration;
using ZenveFen.Repository.Configuration;
using ZenveFen.Repository.Repositories.Implementations;
using Autodesk.Revit.DB;

namespace ZenveFen.Revit.FramingExtensions4D.Forms.PartConfiguration.Controllers
    {
    /// <summary>
    /// Disabled delete and rename buttons
    /// </summary>
    public class SinglePartOrSheathingConfigurationVmConfigManager<T> : PartOrSheathingConfigurationVmConfigManager<T> where T : class, IXmlConfiguration, IXmlConfigurationWithPersistance<T>, new()
    {
        public SinglePartOrSheathingConfigurationVmConfigManager(TreeConfigMainWindow form, Document doc, GenericRepository<T> repository, string activateConfiguration = "") : base(form, doc, repository, activateConfiguration)
        { }
        protected override void RefreshControls()
        {
            // The base refresh runs first, so the disabling comes last and overrides whatever
            // enabled state the base just set.
            base.RefreshControls();
            // If _form or either button is null, that button is simply skipped rather than
            // throwing.
            if (_form?.btDeleteA != null) _form.btDeleteA.IsEnabled = false;
            if (_form?.btRenameA != null) _form.btRenameA.IsEnabled = false;
        }
    }
}
