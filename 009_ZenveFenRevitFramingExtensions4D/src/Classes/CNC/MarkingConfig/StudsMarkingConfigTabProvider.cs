using ZenveFen.CommonControls.UI.TreeConfiguration.Classes;

namespace ZenveFen.Revit.FramingExtensions4D.Classes.CNC.MarkingConfig
{
    /// <summary>
    /// A tab of the studs' marking: the tag names the template that shows it; its data is the rules that it edits.
    /// </summary>
    public class StudsMarkingConfigTabProvider : TreeViewTabProviderBase
    {
        public StudsMarkingConfigTabProvider(string tag, string displayName)
        {
            TAG = tag;
            DisplayName = displayName;
        }
    }
}
