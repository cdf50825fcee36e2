using ZenveFen.CommonControls.UI.TreeConfiguration.Classes.Interfaces;
using ZenveFen.Revit.WPFStyles.Base;
using ZenveFen.Revit.WPFStyles.ObservableCollections;

namespace ZenveFen.CommonControls.UI.TreeConfiguration.Classes
{
    /// <summary>
    /// A node of the tree of a tree configuration window: its caption, key, picture and tabs, the
    /// data that its tabs edit, and the settings that say which of their fields show.
    /// </summary>
    public class TreeViewNodeProvider : BindableBase
    {
        private string _displayName;
        private string _imageResourceName;
        private object _data;
        private object _visibilitySettings;
        private bool _isVisible = true;

        public TreeViewNodeProvider(string displayName, ObservableCollectionEx<ITreeViewTabProvider> tabsProvider, string tag)
        {
            _displayName = displayName;
            TabsProvider = tabsProvider;
            TAG = tag;
        }

        public string DisplayName { get => _displayName; set => SetProperty(ref _displayName, value); }

        public string TAG { get; set; }

        public ObservableCollectionEx<ITreeViewTabProvider> TabsProvider { get; }

        public string ImageResourceName { get => _imageResourceName; set => SetProperty(ref _imageResourceName, value); }

        public object Data { get => _data; set => SetProperty(ref _data, value); }

        public object VisibilitySettings { get => _visibilitySettings; set => SetProperty(ref _visibilitySettings, value); }

        /// <summary>
        /// Whether the node shows in the tree; it does until it is hidden.
        /// </summary>
        public bool IsVisible { get => _isVisible; set => SetProperty(ref _isVisible, value); }
    }
}
