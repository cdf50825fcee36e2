/*
 * A view-model item that holds a smart-detail tab's header text, image paths and location name,
 * and raises change notifications when the header or the Y-side-offset flag changes. Of its public
 * properties, only LocationName lacks XmlIgnore, so it is the one value an XmlSerializer writes
 * and restores.
 */
using System;
using System.ComponentModel;
using System.Xml.Serialization;

namespace ZenveFen.Revit.FramingExtensions4D.Forms.SmartDetails.VM.Tabs
{
    public class TypeElementData : INotifyPropertyChanged

    {
        /// <summary>
        /// The default header comes from a localized lookup that runs when each instance is
        /// created.
        /// </summary>
        string displayHeaderName = Ac.Mui.Localization.GetString("labelDetail");
        string displayImage = "";
        string displayImageSecondary = "";

        /// <summary>
        /// New instances report "Top" until a value is assigned or deserialized.
        /// </summary>
        private string _locationName = "Top";
        private bool _isEnabledYSideOffset;

        [XmlIgnore]
        public static bool clickedInsertButton;

        public TypeElementData()
        {
        }

        [XmlIgnore]
        public bool IsEnabledYSideOffset
        {
            get { return _isEnabledYSideOffset; }
            set
            {
                _isEnabledYSideOffset = value;
                OnPropertyChanged("IsEnabledYSideOffset");
            }
        }

        [XmlIgnore]
        public string DisplayHeaderName
            {
            get
                {
                return displayHeaderName;
                }
            set
                {
                displayHeaderName = value;
                OnPropertyChanged("DisplayHeaderName");
                }
            }

        [XmlIgnore]
        public string DisplayImage {
            get { return displayImage; }
            // Unlike the header, setting this raises no change notification.
            set { displayImage = value; } 
            }


        [XmlIgnore]
        public string DisplayImageSecondary {
            get { return displayImageSecondary; }
            set { displayImageSecondary = value; } }

        public string LocationName {
            get {
                return _locationName;
            }
            set { _locationName = value; }
        }

        public static bool IsInt32(double value)
            {
            // The fraction test works by truncating through the cast: 3.0 casts to 3 and compares
            // equal, so it returns true; 3.5 casts to 3, so it returns false.
            return value == (Int32)value && value >= Int32.MinValue && value <= Int32.MaxValue;
            }

        #region INotifyPropertyChanged Members

        public event PropertyChangedEventHandler PropertyChanged;
        protected void OnPropertyChanged(string name)
            {
            // Copying the event to a local keeps a concurrent unsubscribe from nulling it between
            // the check and the call.
            PropertyChangedEventHandler handler = PropertyChanged;
            if (handler != null)
                {
                handler(this, new PropertyChangedEventArgs(name));
                }

            // The virtual hook runs even when there are no subscribers, so subclasses see every
            // notification.
            this.PropertyChangedMY(this, new PropertyChangedEventArgs(name));
            }

        public virtual void PropertyChangedMY(object sender, PropertyChangedEventArgs e)
            {
            }

        #endregion
        }
}
