using ZenveFen.CommonControls.UI.TreeConfiguration.Classes;

namespace ZenveFen.Revit.FramingExtensions4D.Classes.CNC.MarkingConfig
{
    /// <summary>
    /// A tab of a frame's marking by parameters (job, bundle, component and member names): the tag names the template that shows it; its data is the rules that it edits.
    /// </summary>
    public class FrameMarkingConfigTabProvider : TreeViewTabProviderBase
    {
        public FrameMarkingConfigTabProvider(string tag, string displayName)
        {
            TAG = tag;
            DisplayName = displayName;
        }
    }
}
