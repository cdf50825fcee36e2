using ZenveFen.CommonControls.UI.TreeConfiguration.Classes;

namespace ZenveFen.Revit.FramingExtensions4D.Classes.Roof.HipValley
{
    /// <summary>
    /// The tab of the mark parameters given to the roof beams, in the hip/valley configuration tree.
    /// </summary>
    public class HipValleyMarkConfigurationTab : TreeViewTabProviderBase
    {
        public HipValleyMarkConfigurationTab()
        {
            TAG = "HipValleyMarkConfigurationTab";
            DisplayName = Ac.Mui.Localization.GetString("globalCaptionMarkConfiguration", "Mark Configuration");
        }
    }
}
