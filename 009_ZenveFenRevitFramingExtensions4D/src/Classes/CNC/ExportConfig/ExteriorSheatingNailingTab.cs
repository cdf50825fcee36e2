using Ac.Mui;
using ZenveFen.CommonControls.UI.TreeConfiguration.Classes;

namespace ZenveFen.Revit.FramingExtensions4D.Classes.CNC.ExportConfig
{
    /// <summary>
    /// The tab of the exterior sheathing's nailing and stampling; its caption and group box caption are
    /// the localized texts of the ids given (with their default texts).
    /// </summary>
    public class ExteriorSheatingNailingTab : TreeViewTabProviderBase
    {
        public ExteriorSheatingNailingTab(string displayNameId, string displayNameDefault, string groupBoxDisplayNameId, string groupBoxDisplayNameDefault)
        {
            TAG = "ExteriorSheatingNailingTab";
            DisplayName = Localization.GetString(displayNameId, displayNameDefault);
            GroupBoxDisplayName = Localization.GetString(groupBoxDisplayNameId, groupBoxDisplayNameDefault);
        }
    }
}
