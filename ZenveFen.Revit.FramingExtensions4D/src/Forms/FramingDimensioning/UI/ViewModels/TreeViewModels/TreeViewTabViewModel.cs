using ZenveFen.CommonControls.UI.TreeConfiguration.Classes;
using ZenveFen.Revit.FramingDimensioning.BusinessLogic.Model.Rule;

namespace ZenveFen.Revit.FramingExtensions4D.Forms.FramingDimensioning.UI.ViewModels.TreeViewModels
{
    /// <summary>
    /// A tab of the dimensioning window: the editor it shows (or, for a rule of several
    /// dimensions, the tabs of one of them), and the rule it stands for.
    /// </summary>
    public class TreeViewTabViewModel : TreeViewTabProviderBase
    {
        public TreeViewTabViewModel(object data, string displayName)
        {
            Data = data;
            DisplayName = displayName;
        }

        public MeasureRule Rule { get; set; }
    }
}
