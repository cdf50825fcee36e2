using Autodesk.Revit.DB;
using ZenveFen.CommonControls.UI.TreeConfiguration;
using ZenveFen.CommonControls.UI.TreeConfiguration.Configuration;
using ZenveFen.Revit.FramingExtensions4D.Classes.Joins.CustomFramingJoins.Model;

namespace ZenveFen.Revit.FramingExtensions4D.Classes.Joins.CustomFramingJoins.ViewModel
{
    /// <summary>
    /// Binds the configuration tree window to the custom join setups of the default join kind, each shown in its own tree.
    /// </summary>
    public class CustomJoinVmConfigManager : GenericConfigManager<CustomJoinVm, CustomJoinVmTreeWindowVM>
    {
        public CustomJoinVmConfigManager(TreeConfigMainWindow form, Document doc, string activateConfiguration)
            : base(CustomJoinVmRepository.GetCustomJoinRepository(new CustomJoinTypeIdentity()), x => new CustomJoinVmTreeWindowVM(x), form, doc, activateConfiguration)
        {
        }
    }
}
