/*
 * Tab provider for the common settings node, which is added for every machine type; it sets a TAG
 * and a localized caption that falls back to English.
 */
using ZenveFen.CommonControls.UI.TreeConfiguration.Classes;
using ZenveFen.CncWood.ExporterConfiguration;
using static Ac.Mui.Localization;

namespace ZenveFen.CncWood.UI.Configuration.MainExportConfiguration.Models
{
	public class CommonSettingsTab : TreeViewTabProviderBase
	{
		public CommonSettingsTab()
		{
			TAG = "CommonSettingsTab";
			DisplayName = GetString("globalCaptionCommonSettings", "Common Settings");
			TabOutterImage = "";
		} 
		public void RefreshTabImages(ExportConfiguration settings)
		{

		}

	}
}
