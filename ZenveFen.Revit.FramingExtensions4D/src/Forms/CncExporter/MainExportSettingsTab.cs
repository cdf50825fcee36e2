/*
 * Describes the export-settings tab of the tree configuration UI. The constructor sets its tag,
 * its localized caption and its side image as a pack URI.
 */
using Ac.Mui;
using ZenveFen.CommonControls.UI.TreeConfiguration.Classes;
using System.Text;

namespace ZenveFen.Revit.FramingExtensions4D.Forms.CncExporter
{
    public class MainExportSettingsTab : TreeViewTabProviderBase
    {
        public MainExportSettingsTab()
        {
            this.TAG = "MainExportSettingsTab";
            this.DisplayName = Localization.GetString("globalCaptionExportSettings", "Export Settings");
            // Pack URI. The image must be compiled as a Resource of
            // ZenveFen.Revit.FramingExtensions4D at this path.
            this.TabOutterImage = "pack://application:,,,/ZenveFen.Revit.FramingExtensions4D;component\\Forms\\CutOpening\\Resources\\Images\\Side\\CommonSetting.png";



        }

        /// <summary>
        /// Has an empty body, so the tab keeps the image set in the constructor.
        /// </summary>
        public void RefreshTabImages(ConfigurationVM settings)
        {

        }
    }
}
