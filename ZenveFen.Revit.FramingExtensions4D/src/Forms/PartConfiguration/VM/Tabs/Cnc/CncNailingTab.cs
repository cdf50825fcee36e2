using ZenveFen.CommonControls.UI.TreeConfiguration.Classes;

namespace ZenveFen.Revit.FramingExtensions4D.Forms.PartConfiguration.VM.Tabs.Cnc
{
    /// <summary>
    /// The tab of the CNC nailing settings of sheathing or parts; its data is the nailing
    /// configuration.
    /// </summary>
    public class CncNailingTab : TreeViewTabProviderBase
    {
        public CncNailingTab()
        {
            TAG = "CncNailingTab";
            DisplayName = Localization.GetString("globalCaptionSheathingCncNailing");
        }

        public void RefreshTabImages(CncNailingConfigurationVM settings)
        {
        }
    }
}
