/*
 * Supplies a naming item that reads an element's "Framing Member" parameter as text and surrounds
 * it with a user-set prefix and suffix. XML serialization stores the GUID, display name, prefix
 * and suffix, and skips the runtime-only selection flags. GetValue composes the decorated text,
 * while IsValueEmpty inspects the undecorated parameter on its own.
 */
using System;
using System.Xml.Serialization;
using Autodesk.Revit.DB;
using ZenveFen.ElementUtils;

namespace ZenveFen.Revit.FramingExtensions4D.Classes.CNC.MarkingConfig.NamingItem.CNCItems
{
    [Serializable]
    public class FramingMemberNI : INamingItem, System.ComponentModel.INotifyPropertyChanged
    {
        private bool _isSelected;
        private bool _isSelectedInSelected;
        [XmlIgnore]
        public bool IsSelected
        {
            get { return _isSelected; }
            set { _isSelected = value; }
        }

        [XmlIgnore]
        public bool IsSelectedSelected
        {
            get { return _isSelectedInSelected; }
            set { _isSelectedInSelected = value; }
        }

        /// <summary>
        /// Fixed identifier for this item kind; being an XmlAttribute, it is overwritten by
        /// whatever a loaded configuration holds.
        /// </summary>
        private string _guid = "8222C024-987A-414B-BEF9-F43AEB16BAD6";
        [XmlAttribute]
        public string GUID
        {
            get { return _guid; }
            set { _guid = value; }
        }

        private string _displayName = "Framing Member";
        [XmlAttribute]
        public string DisplayName
        {
            get { return _displayName; }
            set { _displayName = value; }
        }

        /// <summary>
        /// Read-only view of DisplayName that is left out of XML output.
        /// </summary>
        [XmlIgnore]
        public string ActualDisplayName
        {
            get { return _displayName; }
        }

        /// <summary>
        /// Prefix and suffix begin empty, so GetValue returns the plain parameter text until they
        /// are configured.
        /// </summary>
        private string _prefix = "";
        public string Prefix
        {
            get { return _prefix; }
            set { _prefix = value; }
        }

        private string _suffix = "";
        public string Suffix
        {
            get { return _suffix; }
            set { _suffix = value; }
        }

        public event System.ComponentModel.PropertyChangedEventHandler PropertyChanged;

        protected void OnPropertyChanged(string name)
        {
            // Taking a local copy of the delegate avoids a null call if the last subscriber
            // detaches after the check.
            System.ComponentModel.PropertyChangedEventHandler handler = PropertyChanged;
            if (handler != null)
            {
                handler(this, new System.ComponentModel.PropertyChangedEventArgs(name));
            }
        }

        public string GetValue(Autodesk.Revit.DB.Element element)
        {
            // With Prefix "M" and Suffix "-A" and parameter text "12", the result is "M12-A".
            return Prefix +
                ParameterUtils.GetParameterValueString(element, "Framing Member") +
                Suffix;
        }

        public bool IsValueEmpty(Autodesk.Revit.DB.Element element)
        {
            // Checks only the parameter text, so decorations from Prefix or Suffix do not count as
            // content.
            return string.IsNullOrWhiteSpace(ParameterUtils.GetParameterValueString(element, "Framing Member"));
        }
    }
}
