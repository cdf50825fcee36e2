using ZenveFen.Revit.FramingExtensions4D.Classes.Parts.Sheathing;

namespace ZenveFen.Revit.FramingExtensions4D.Forms.PartConfiguration.VM
{
    /// <summary>
    /// The end of a one-layer part at a join: its settings where it meets the other wall in an L
    /// (or V, or T) and where it butts against it.
    /// </summary>
    public class SingleLayerCornerConnectionSettings
    {
        public PartConnectionSettings LConnectionLayerSettings { get; set; } = new PartConnectionSettings();

        public PartConnectionSettings ButtConnectionLayerSettings { get; set; } = new PartConnectionSettings();

        public void InitDisplayAttributes(bool isVConnection)
        {
            LConnectionLayerSettings.DisplayName = Localization.GetString(isVConnection ? "globalCaptionVConnectedWall" : "globalCaptionLConnectedWall");
            LConnectionLayerSettings.DisplayImage = "L1";
            LConnectionLayerSettings.DisplayImageSecondary = "";
            ButtConnectionLayerSettings.DisplayName = Localization.GetString("globalCaptionButtConnectedWall");
            ButtConnectionLayerSettings.DisplayImage = "B1";
            ButtConnectionLayerSettings.DisplayImageSecondary = "";
        }

        internal PartConnectionSettings GetSettings(PartJoinInfo partJoinInfo, bool getButtConnected = false)
        {
            return getButtConnected ? ButtConnectionLayerSettings : LConnectionLayerSettings;
        }
    }
}
