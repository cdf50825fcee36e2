/*
 * Holds a caption's display text and two image strings for a UI group, exposed as properties that
 * XML serialization skips, and offers a PropertyChanged event raised through a protected helper.
 */
using System.ComponentModel;
using System.Xml.Serialization;

namespace ZenveFen.Revit.FramingExtensions4D.Forms.PartConfiguration.View
{
    public class UiGroupCaption : INotifyPropertyChanged
    {
        private string displayName = "";
        private string displayImage = "";
        private string displayImageSecondary = "";


        /// <summary>
        /// XmlIgnore keeps all three properties out of XmlSerializer output, so they hold only
        /// runtime values, starting as empty strings.
        /// </summary>
        [XmlIgnore]
        public string DisplayName
        {
            get { return displayName; }
            set { displayName = value; }
        }
        [XmlIgnore]
        public string DisplayImage
        {
            get { return displayImage; }
            set { displayImage = value; }
        }
        [XmlIgnore]
        public string DisplayImageSecondary
        {
            get { return displayImageSecondary; }
            set { displayImageSecondary = value; }
        }
        public UiGroupCaption()
        {
        }
        public event PropertyChangedEventHandler PropertyChanged;
        protected void OnPropertyChanged(string name)
        {
            // Copying the delegate to a local first means a handler removed on another thread
            // after the null check cannot leave a null to invoke.
            PropertyChangedEventHandler handler = PropertyChanged;
            if (handler != null)
            {
                handler(this, new PropertyChangedEventArgs(name));
            }
        }
    }

}
