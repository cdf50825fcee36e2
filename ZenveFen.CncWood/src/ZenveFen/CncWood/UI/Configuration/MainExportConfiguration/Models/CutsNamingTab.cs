/*
 * Tab provider for naming CNC commands, which the tree view model adds to the export settings node
 * only for the IJack300 and IJack500 machine types.
 */
using ZenveFen.CommonControls.UI.TreeConfiguration.Classes;
using static Ac.Mui.Localization;


namespace ZenveFen.CncWood.UI.Configuration.MainExportConfiguration.Models
{
    public class CutsNamingTab : TreeViewTabProviderBase
    {
       public CutsNamingTab()
        {
            TAG = "CutsNamingTab";
            DisplayName = GetString("globalCaptionCutsNaming", "CNC Command Naming");
            TabOutterImage = "";
        }

        public void RefreshTabImages(ExporterConfiguration.ExportConfiguration settings)
        {
        }
    }
}
