using ZenveFen.CommonControls.UI.TreeConfiguration.Classes;

namespace ZenveFen.Revit.FramingExtensions4D.Classes.CNC.MarkingConfig
{
    /// <summary>
    /// A tab of the module marking: the tag names the template that shows it; its data is the rules that it edits.
    /// </summary>
    public class ModuleMarkingConfigTabProvider : TreeViewTabProviderBase
    {
        public ModuleMarkingConfigTabProvider(string tag, string displayName)
        {
            TAG = tag;
            DisplayName = displayName;
        }
    }
}
