using Ac.Mui;
using ZenveFen.CommonControls.UI.TreeConfiguration.Classes;

namespace ZenveFen.Revit.FramingExtensions4D.Classes.CNC.ExportConfig
{
    /// <summary>
    /// A tab of the advanced export settings: its tag is its type's name, its caption the localized
    /// text of the id (with the default text); its data is the settings that it edits.
    /// </summary>
    public class AdvancedConfigTab : TreeViewTabProviderBase
    {
        public AdvancedConfigTab(string captionId, string captionDefault)
        {
            TAG = GetType().Name;
            DisplayName = Localization.GetString(captionId, captionDefault);
        }
    }

    public class ElementNamingConfigTab : AdvancedConfigTab { public ElementNamingConfigTab() : base("globalCaptionElementIdNameConfig", "Element Identification") { } }
    public class PadsNailingConfigTab : AdvancedConfigTab { public PadsNailingConfigTab() : base("globalCaptionMainFrame", "Main Frame") { } }
    public class MembraneNailingConfigTab : AdvancedConfigTab { public MembraneNailingConfigTab() : base("globalCaptionMembraneNailingConfig", "Membrane Nailing") { } }
    public class SheetingTrimmingConfigTab : AdvancedConfigTab { public SheetingTrimmingConfigTab() : base("globalCaptionSheetingTrimmingConfig", "Sheathing Trimming") { } }
    public class NailersMarkingConfigTabProvider : AdvancedConfigTab { public NailersMarkingConfigTabProvider() : base("globalCaptionNailersMarkingConfig", "Position Marking") { } }
    public class SidingTrimmingConfigTab : AdvancedConfigTab { public SidingTrimmingConfigTab() : base("globalCaptionSidingTrimmingConfig", "Siding Trimming") { } }
    public class SidingNailingConfigTab : AdvancedConfigTab { public SidingNailingConfigTab() : base("globalCaptionSidingNailingConfig", "Siding Nailing") { } }

    /// <summary>
    /// A tab of a sheathing side's nailing and stampling; its group box caption is the localized
    /// text of the second id given.
    /// </summary>
    public class SheatingNailingTab : AdvancedConfigTab
    {
        public SheatingNailingTab(string captionId, string captionDefault, string groupBoxCaptionId, string groupBoxCaptionDefault) : base(captionId, captionDefault)
        {
            GroupBoxDisplayName = Localization.GetString(groupBoxCaptionId, groupBoxCaptionDefault);
        }
    }

    public class InteriorSheatingNailingTab : SheatingNailingTab { public InteriorSheatingNailingTab(string captionId, string captionDefault, string groupBoxCaptionId, string groupBoxCaptionDefault) : base(captionId, captionDefault, groupBoxCaptionId, groupBoxCaptionDefault) { } }
    public class ExteriorSheatingNailingTab : SheatingNailingTab { public ExteriorSheatingNailingTab(string captionId, string captionDefault, string groupBoxCaptionId, string groupBoxCaptionDefault) : base(captionId, captionDefault, groupBoxCaptionId, groupBoxCaptionDefault) { } }
}
