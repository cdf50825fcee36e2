/*
 * Defines the wall settings tab for the tree-view configuration UI, setting its tag, its localized
 * caption with a "Wall Settings" fallback, and the same tab image as the truss tab.
 */
using ZenveFen.CommonControls.UI.TreeConfiguration.Classes;

namespace ZenveFen.Revit.FramingExtensions4D.Forms.CncExporter
{
    public class WallExportSettingsTab : TreeViewTabProviderBase
    {
        public WallExportSettingsTab()
        {
            TAG = "WallExportSettingsTab";
            DisplayName = Ac.Mui.Localization.GetString("globalCaptionWallSettings", "Wall Settings");
            TabOutterImage = "pack://application:,,,/ZenveFen.Revit.FramingExtensions4D;component\\Forms\\CutOpening\\Resources\\Images\\Side\\CommonSetting.png";
        }

        /// <summary>
        /// Leaves the image set in the constructor unchanged and ignores settings.
        /// </summary>
        public void RefreshTabImages(ConfigurationVM settings)
        {
        }
    }
}
