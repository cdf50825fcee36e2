/*
 * Tab provider for export parameters; the tree view model puts it first in the export settings
 * node for every machine type.
 */
using ZenveFen.CommonControls.UI.TreeConfiguration.Classes;
using static Ac.Mui.Localization;

namespace ZenveFen.CncWood.UI.Configuration.MainExportConfiguration.Models
{
	public class ExportSettingsTab : TreeViewTabProviderBase
	{
		public ExportSettingsTab()
		{
			TAG = "ExportSettingsTab";
			DisplayName = GetString("globalCaptionExportSettings", "Export Settings");
			TabOutterImage = "";
		}
		public void RefreshTabImages(ExporterConfiguration.ExportConfiguration settings)
		{
		}
	}
}
