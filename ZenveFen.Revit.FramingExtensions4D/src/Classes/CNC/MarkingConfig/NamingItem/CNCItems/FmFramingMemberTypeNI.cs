/*
 * Supplies a naming item that reads an element's "Framing Member Type" parameter as text and wraps
 * it in a user-set prefix and suffix. XML serialization keeps the GUID, display name, prefix and
 * suffix, while the two XmlIgnore selection flags live only at runtime. GetValue and IsValueEmpty
 * each look the parameter up on their own, so they can be called in any order.
 */
using System;
using System.Xml.Serialization;
using Autodesk.Revit.DB;
using ZenveFen.ElementUtils;

namespace ZenveFen.Revit.FramingExtensions4D.Classes.CNC.MarkingConfig.NamingItem.CNCItems
{
    [Serializable]
    public class FmFramingMemberTypeNI : INamingItem, System.ComponentModel.INotifyPropertyChanged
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
        /// Fixed identifier for this item kind; because it is an XmlAttribute, a loaded
        /// configuration overwrites this default with the stored text.
        /// </summary>
        private string _guid = "99419E8E-C488-496B-AC8D-431E5A7141CB";
        [XmlAttribute]
        public string GUID
        {
            get { return _guid; }
            set { _guid = value; }
        }

        private string _displayName = "Framing Member Type";
        [XmlAttribute]
        public string DisplayName
        {
            get { return _displayName; }
            set { _displayName = value; }
        }

        /// <summary>
        /// Read-only mirror of DisplayName that XML serialization skips.
        /// </summary>
        [XmlIgnore]
        public string ActualDisplayName
        {
            get { return _displayName; }
        }

        /// <summary>
        /// Prefix and suffix start empty, so by default GetValue returns the bare parameter text.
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
            // Copying the delegate to a local before the null check keeps a subscriber that
            // detaches between the check and the call from causing a null invocation.
            System.ComponentModel.PropertyChangedEventHandler handler = PropertyChanged;
            if (handler != null)
            {
                handler(this, new System.ComponentModel.PropertyChangedEventArgs(name));
            }
        }

        public string GetValue(Autodesk.Revit.DB.Element element)
        {
            // With Prefix "T-", Suffix "" and parameter text "Stud", the result is "T-Stud".
            return Prefix +
                ParameterUtils.GetParameterValueString(element, "Framing Member Type") +
                Suffix;
        }

        public bool IsValueEmpty(Autodesk.Revit.DB.Element element)
        {
            // Tests the raw parameter text rather than GetValue, so a non-empty prefix or suffix
            // cannot make a blank value look filled.
            return string.IsNullOrWhiteSpace(ParameterUtils.GetParameterValueString(element, "Framing Member Type"));
        }
    }
}
