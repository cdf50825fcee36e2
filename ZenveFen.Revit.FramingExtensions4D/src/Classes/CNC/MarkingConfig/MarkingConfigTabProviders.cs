using ZenveFen.CommonControls.UI.TreeConfiguration.Classes;

namespace ZenveFen.Revit.FramingExtensions4D.Classes.CNC.MarkingConfig
{
    /// <summary>
    /// A tab of the marking settings: the tag names the template that shows it; its data is the
    /// rules that it edits. One kind a node: frame (marking by parameters), plates, module, studs,
    /// CLT panels and details.
    /// </summary>
    public class MarkingConfigTabProvider : TreeViewTabProviderBase
    {
        public MarkingConfigTabProvider(string tag, string displayName)
        {
            TAG = tag;
            DisplayName = displayName;
        }
    }

    public class FrameMarkingConfigTabProvider : MarkingConfigTabProvider { public FrameMarkingConfigTabProvider(string tag, string displayName) : base(tag, displayName) { } }
    public class PlatesMarkingConfigTabProvider : MarkingConfigTabProvider { public PlatesMarkingConfigTabProvider(string tag, string displayName) : base(tag, displayName) { } }
    public class ModuleMarkingConfigTabProvider : MarkingConfigTabProvider { public ModuleMarkingConfigTabProvider(string tag, string displayName) : base(tag, displayName) { } }
    public class StudsMarkingConfigTabProvider : MarkingConfigTabProvider { public StudsMarkingConfigTabProvider(string tag, string displayName) : base(tag, displayName) { } }
    public class CltPanelsMarkingConfigTabProvider : MarkingConfigTabProvider { public CltPanelsMarkingConfigTabProvider(string tag, string displayName) : base(tag, displayName) { } }
    public class DetailsMarkingConfigTabProvider : MarkingConfigTabProvider { public DetailsMarkingConfigTabProvider(string tag, string displayName) : base(tag, displayName) { } }
}
