using Ac.Mui;
using ZenveFen.CommonControls.UI.TreeConfiguration.Classes;

namespace ZenveFen.Revit.FramingExtensions4D.Classes.CNC.ExportConfig
{
    /// <summary>
    /// The tab of the siding trimming; its data is the settings that it edits.
    /// </summary>
    public class SidingTrimmingConfigTab : TreeViewTabProviderBase
    {
        public SidingTrimmingConfigTab()
        {
            TAG = "SidingTrimmingConfigTab";
            DisplayName = Localization.GetString("globalCaptionSidingTrimmingConfig", "Siding Trimming");
        }
    }
}
