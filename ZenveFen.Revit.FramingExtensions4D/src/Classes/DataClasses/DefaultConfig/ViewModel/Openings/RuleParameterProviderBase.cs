/*
 * Holds the identity of a settings page (tag, group, shown name, visibility and stud kind) and
 * raises PropertyChanged from each setter so a bound view refreshes; derived pages add the rows
 * themselves.
 */
using System.ComponentModel;
using System.Runtime.CompilerServices;
using System.Xml.Serialization;
using ZenveFen.Revit.FramingExtensions4D.Classes.Mark;

namespace ZenveFen.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.ViewModel.Openings
{
    /// <summary>
    /// What a page of rule parameters in the settings tree is known by: its tag, group, shown
    /// name, visibility and the stud kind it sets. The rows themselves are the derived classes'.
    /// </summary>
    public class RuleParameterProviderBase : IRuleParameterExtendedProvider
    {
        private string _tag;
        /// <summary>
        /// Pages start in the "Openings" group unless a derived constructor sets another, as the
        /// ridge page does with "Ridge".
        /// </summary>
        private string _groupName = "Openings";
        private string _displayName;
        private bool _isVisible = true;
        /// <summary>
        /// Stays INVALID until a page sets the stud kind it configures.
        /// </summary>
        private StudType _studsType = StudType.INVALID;

        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// Every identity property is left out of XML serialization, so it comes from code and not
        /// from a stored file.
        /// </summary>
        [XmlIgnore]
        public string TAG
        {
            get { return _tag; }
            set { _tag = value; OnPropertyChanged(); }
        }

        [XmlIgnore]
        public string GroupName
        {
            get { return _groupName; }
            set { _groupName = value; OnPropertyChanged(); }
        }

        [XmlIgnore]
        public string DisplayName
        {
            get { return _displayName; }
            set { _displayName = value; OnPropertyChanged(); }
        }

        [XmlIgnore]
        public bool IsVisible
        {
            get { return _isVisible; }
            set { _isVisible = value; OnPropertyChanged(); }
        }

        [XmlIgnore]
        public StudType StudsType
        {
            get { return _studsType; }
            set { _studsType = value; OnPropertyChanged(); }
        }

        /// <summary>
        /// CallerMemberName fills in the calling property's name, and the event fires on every set,
        /// even when the value is unchanged.
        /// </summary>
        protected virtual void OnPropertyChanged([CallerMemberName] string propertyName = null)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }
    }
}
