using ZenveFen.CommonControls.UI.TreeConfiguration.Classes;

namespace ZenveFen.Revit.FramingExtensions4D.Classes.Roof.HipValley
{
    /// <summary>
    /// The tab of a hip/valley configuration's base parameters (its beam types) in the configuration tree.
    /// </summary>
    public class HipValleyConfigVmTab : TreeViewTabProviderBase
    {
        public HipValleyConfigVmTab()
        {
            TAG = "HipValleyConfigVmTab";
            DisplayName = Ac.Mui.Localization.GetString("globalCaptionHipValleyConfiguration", "Hip/Valley Configuration");
        }
    }
}
