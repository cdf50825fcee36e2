/*
 * Supplies a naming item that reads an element's "Framing Member Description" parameter as text
 * and places a configurable prefix before it and a suffix after it. GUID, display name, prefix and
 * suffix are written as XML, while the two selection flags are XmlIgnore and hold only runtime
 * state. Emptiness is checked against the raw parameter, separately from the composed value that
 * GetValue returns.
 */
using System;
using System.Xml.Serialization;
using Autodesk.Revit.DB;
using ZenveFen.ElementUtils;

namespace ZenveFen.Revit.FramingExtensions4D.Classes.CNC.MarkingConfig.NamingItem.CNCItems
{
    [Serializable]
    public class FramingMemberDescriptionNI : INamingItem, System.ComponentModel.INotifyPropertyChanged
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
        /// Fixed identifier for this item kind, stored as an XML attribute and replaced by the
        /// saved value on load.
        /// </summary>
        private string _guid = "12472891-F249-4C79-98A0-68C2D4CED28F";
        [XmlAttribute]
        public string GUID
        {
            get { return _guid; }
            set { _guid = value; }
        }

        private string _displayName = "Framing Member Description";
        [XmlAttribute]
        public string DisplayName
        {
            get { return _displayName; }
            set { _displayName = value; }
        }

        [XmlIgnore]
        public string ActualDisplayName
        {
            get { return _displayName; }
        }

        /// <summary>
        /// Both affixes default to empty strings, so an unconfigured item yields exactly the
        /// parameter text.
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
            // Reading the event into a local first prevents a race with a handler being removed
            // between check and call.
            System.ComponentModel.PropertyChangedEventHandler handler = PropertyChanged;
            if (handler != null)
            {
                handler(this, new System.ComponentModel.PropertyChangedEventArgs(name));
            }
        }

        public string GetValue(Autodesk.Revit.DB.Element element)
        {
            // With Prefix "[" , Suffix "]" and description "Top Plate", the result is "[Top
            // Plate]".
            return Prefix +
                ParameterUtils.GetParameterValueString(element, "Framing Member Description") + 
                Suffix;
        }

        public bool IsValueEmpty(Autodesk.Revit.DB.Element element)
        {
            // Looks at the parameter alone, so prefix or suffix text never hides a missing
            // description.
            return string.IsNullOrWhiteSpace(ParameterUtils.GetParameterValueString(element, "Framing Member Description"));
        }
    }
}
