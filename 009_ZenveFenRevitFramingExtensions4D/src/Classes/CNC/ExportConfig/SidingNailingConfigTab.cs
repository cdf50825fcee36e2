using Ac.Mui;
using ZenveFen.CommonControls.UI.TreeConfiguration.Classes;

namespace ZenveFen.Revit.FramingExtensions4D.Classes.CNC.ExportConfig
{
    /// <summary>
    /// The tab of the siding nailing; its data is the settings that it edits.
    /// </summary>
    public class SidingNailingConfigTab : TreeViewTabProviderBase
    {
        public SidingNailingConfigTab()
        {
            TAG = "SidingNailingConfigTab";
            DisplayName = Localization.GetString("globalCaptionSidingNailingConfig", "Siding Nailing");
        }
    }
}
