using System.Xml.Serialization;
using ZenveFen.CommonControls.UI.TreeConfiguration.Classes.Interfaces;
using ZenveFen.Revit.WPFStyles.Base;

namespace ZenveFen.CommonControls.UI.TreeConfiguration.Classes
{
    /// <summary>
    /// The common part of the tabs of a tree configuration window; a change of a picture or caption
    /// reaches the window through PropertyChanged. A tab shows until it is hidden.
    /// </summary>
    public class TreeViewTabProviderBase : BindableBase, ITreeViewTabProvider
    {
        private string _tag;
        private string _displayName;
        private string _groupBoxDisplayName;
        private string _tabOutterImage;
        private string _tabInnerImage;
        private object _data;
        private bool _isVisible = true;
        private bool _tabOutterImageVisible = true;

        public string TAG { get => _tag; set => SetProperty(ref _tag, value); }

        public string DisplayName { get => _displayName; set => SetProperty(ref _displayName, value); }

        public string GroupBoxDisplayName { get => _groupBoxDisplayName; set => SetProperty(ref _groupBoxDisplayName, value); }

        public string TabOutterImage { get => _tabOutterImage; set => SetProperty(ref _tabOutterImage, value); }

        public string TabInnerImage { get => _tabInnerImage; set => SetProperty(ref _tabInnerImage, value); }

        /// <summary>Whether the tab shows its outer picture; a tab shows it until told not to.</summary>
        public bool TabOutterImageVisible { get => _tabOutterImageVisible; set => SetProperty(ref _tabOutterImageVisible, value); }

        [XmlIgnore]
        public object Data { get => _data; set => SetProperty(ref _data, value); }

        public bool IsVisible { get => _isVisible; set => SetProperty(ref _isVisible, value); }
    }
}
