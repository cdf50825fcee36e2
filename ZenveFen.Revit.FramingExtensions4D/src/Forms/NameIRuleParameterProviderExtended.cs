using System.ComponentModel;
using System.Windows;
using ZenveFen.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig;
using ZenveFen.Revit.WPFStyles.ObservableCollections;

namespace ZenveFen.Revit.FramingExtensions4D.Forms
{
    /// <summary>
    /// A node of the frame configuration tree: its caption and icon, the tag the window tells the
    /// nodes apart by, and the settings pages (rule parameter providers) shown as its tabs.
    /// </summary>
    public class NameIRuleParameterProviderExtended : INotifyPropertyChanged
    {
        private string _name;
        private string _imageResourceName;
        private bool _isVisible;
        private ObservableCollectionEx<IRuleParameterExtendedProvider> _ruleParamProvider;

        /// <summary>
        /// A node built with a visibility other than Visible starts hidden.
        /// </summary>
        public NameIRuleParameterProviderExtended(string name, ObservableCollectionEx<IRuleParameterExtendedProvider> ruleParamProvider, string tag = "", Visibility visibility = Visibility.Visible)
        {
            _name = name;
            RuleParamProvider = ruleParamProvider;
            TAG = tag;
            _isVisible = visibility == Visibility.Visible;
        }

        public event PropertyChangedEventHandler PropertyChanged;

        public string Name
        {
            get => _name;
            set { _name = value; OnPropertyChanged(nameof(Name)); }
        }

        /// <summary>The node's tabs; the window replaces them when a page is added to the node.</summary>
        public ObservableCollectionEx<IRuleParameterExtendedProvider> RuleParamProvider
        {
            get => _ruleParamProvider;
            set { _ruleParamProvider = value; OnPropertyChanged(nameof(RuleParamProvider)); }
        }

        public string TAG { get; set; }

        public string ImageResourceName
        {
            get => _imageResourceName;
            set { _imageResourceName = value; OnPropertyChanged(nameof(ImageResourceName)); }
        }

        public bool IsVisible
        {
            get => _isVisible;
            set { _isVisible = value; OnPropertyChanged(nameof(IsVisible)); }
        }

        private void OnPropertyChanged(string propertyName)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }
    }
}
