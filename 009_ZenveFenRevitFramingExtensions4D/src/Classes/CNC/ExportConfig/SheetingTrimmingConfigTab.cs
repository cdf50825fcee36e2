using Ac.Mui;
using ZenveFen.CommonControls.UI.TreeConfiguration.Classes;

namespace ZenveFen.Revit.FramingExtensions4D.Classes.CNC.ExportConfig
{
    /// <summary>
    /// The tab of the sheathing trimming; its data is the settings that it edits.
    /// </summary>
    public class SheetingTrimmingConfigTab : TreeViewTabProviderBase
    {
        public SheetingTrimmingConfigTab()
        {
            TAG = "SheetingTrimmingConfigTab";
            DisplayName = Localization.GetString("globalCaptionSheetingTrimmingConfig", "Sheathing Trimming");
        }
    }
}
