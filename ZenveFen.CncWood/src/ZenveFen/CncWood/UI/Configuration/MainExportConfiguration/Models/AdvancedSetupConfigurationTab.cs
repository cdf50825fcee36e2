/*
 * Tab provider for the advanced setup node, which the tree view model adds only for the
 * Rodlingsport and Rodlingsautomat machine types, with a localized caption that falls back to
 * English.
 */
using ZenveFen.CommonControls.UI.TreeConfiguration.Classes;
using ZenveFen.CncWood.ExporterConfiguration;
using static Ac.Mui.Localization;

namespace ZenveFen.CncWood.UI.Configuration.MainExportConfiguration.Models
{
	public class AdvancedSetupConfigurationTab : TreeViewTabProviderBase
	{
		public AdvancedSetupConfigurationTab()
		{
			TAG = "AdvancedSetupConfigurationTab";
			DisplayName = GetString("globalCaptionAdvancedSetupConfiguration", "Advanced Setup Configuration");
			TabOutterImage = "";

		}
		public void RefreshTabImages(ExportConfiguration settings)
		{
		}
	}
}
