using Ac.Mui;
using ZenveFen.CommonControls.UI.TreeConfiguration.Classes;

namespace ZenveFen.Revit.FramingExtensions4D.Classes.CNC.ExportConfig
{
    /// <summary>
    /// The tab of the position marking of the nailers; its data is the settings that it edits.
    /// </summary>
    public class NailersMarkingConfigTabProvider : TreeViewTabProviderBase
    {
        public NailersMarkingConfigTabProvider()
        {
            TAG = "NailersMarkingConfigTabProvider";
            DisplayName = Localization.GetString("globalCaptionNailersMarkingConfig", "Position Marking");
        }
    }
}
