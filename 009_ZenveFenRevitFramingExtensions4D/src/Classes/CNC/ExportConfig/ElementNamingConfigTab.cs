using Ac.Mui;
using ZenveFen.CommonControls.UI.TreeConfiguration.Classes;

namespace ZenveFen.Revit.FramingExtensions4D.Classes.CNC.ExportConfig
{
    /// <summary>
    /// The tab of the element identification (the names and ids that the export gives elements); its data is the settings that it edits.
    /// </summary>
    public class ElementNamingConfigTab : TreeViewTabProviderBase
    {
        public ElementNamingConfigTab()
        {
            TAG = "ElementNamingConfigTab";
            DisplayName = Localization.GetString("globalCaptionElementIdNameConfig", "Element Identification");
        }
    }
}
