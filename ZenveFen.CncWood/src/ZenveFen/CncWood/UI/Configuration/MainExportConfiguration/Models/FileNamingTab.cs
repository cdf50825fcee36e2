using ZenveFen.CommonControls.UI.TreeConfiguration.Classes;
using static Ac.Mui.Localization;

namespace ZenveFen.CncWood.UI.Configuration.MainExportConfiguration.Models
{
	/// <summary>
	/// The tab for export file naming. It is added only for the EasyFrame machine type.
	/// </summary>
	public class FileNamingTab : TreeViewTabProviderBase
	{
		public FileNamingTab()
		{
			TAG = "FileNamingTab";
			DisplayName = GetString("globalCaptionFileNaming", "Export File Name");
			TabOutterImage = "";
		}

		/// <summary>
		/// Looked up by name through reflection. A rename silently stops the refresh for this tab.
		/// </summary>
		public void RefreshTabImages(ExporterConfiguration.ExportConfiguration settings)
		{
		}
	}
}
