using ZenveFen.Revit.WPFStyles.Base;
using ZenveFen.Revit.WPFStyles.ObservableCollections;

namespace ZenveFen.CommonControls.UI.TreeConfiguration.Classes
{
    /// <summary>
    /// What a tree configuration window shows of one configuration: its tree of nodes, in display
    /// order, each with its tabs.
    /// </summary>
    public class TreeWindowVM : BindableBase
    {
        public ObservableCollectionEx<TreeViewNodeProvider> TreeNodes { get; } = new ObservableCollectionEx<TreeViewNodeProvider>();
    }
}
