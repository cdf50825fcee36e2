using ZenveFen.CommonControls.UI.TreeConfiguration.Classes;

namespace ZenveFen.Revit.FramingExtensions4D.Classes.CNC.MarkingConfig
{
    /// <summary>
    /// A tab of the details' marking: the tag names the template that shows it; its data is the rules that it edits.
    /// </summary>
    public class DetailsMarkingConfigTabProvider : TreeViewTabProviderBase
    {
        public DetailsMarkingConfigTabProvider(string tag, string displayName)
        {
            TAG = tag;
            DisplayName = displayName;
        }
    }
}
