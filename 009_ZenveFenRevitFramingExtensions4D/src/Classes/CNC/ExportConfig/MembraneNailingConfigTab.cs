using Ac.Mui;
using ZenveFen.CommonControls.UI.TreeConfiguration.Classes;

namespace ZenveFen.Revit.FramingExtensions4D.Classes.CNC.ExportConfig
{
    /// <summary>
    /// The tab of the membrane nailing; its data is the settings that it edits.
    /// </summary>
    public class MembraneNailingConfigTab : TreeViewTabProviderBase
    {
        public MembraneNailingConfigTab()
        {
            TAG = "MembraneNailingConfigTab";
            DisplayName = Localization.GetString("globalCaptionMembraneNailingConfig", "Membrane Nailing");
        }
    }
}
