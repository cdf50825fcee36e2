using Ac.Mui;
using ZenveFen.CommonControls.UI.TreeConfiguration.Classes;

namespace ZenveFen.Revit.FramingExtensions4D.Classes.CNC.ExportConfig
{
    /// <summary>
    /// The tab of the main frame's pads and their nailing; its data is the settings that it edits.
    /// </summary>
    public class PadsNailingConfigTab : TreeViewTabProviderBase
    {
        public PadsNailingConfigTab()
        {
            TAG = "PadsNailingConfigTab";
            DisplayName = Localization.GetString("globalCaptionMainFrame", "Main Frame");
        }
    }
}
