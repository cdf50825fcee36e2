/*
 * Supplies a naming item for an element's host-member sort mark. It reads "FM HostMemberSortMark"
 * and falls back to "FM HostSortMark" when the first gives blank text, then frames the result with
 * a user-set prefix and suffix. GUID, display name, prefix and suffix persist through XML
 * serialization, while the selection flags live only at runtime. IsValueEmpty calls GetValue, so
 * both share the same fallback lookup.
 */
using System;
using System.Xml.Serialization;
using Autodesk.Revit.DB;
using ZenveFen.ElementUtils;

namespace ZenveFen.Revit.FramingExtensions4D.Classes.CNC.MarkingConfig.NamingItem.CNCItems
{
    [Serializable]
    public class FmHostSortMarkNI : INamingItem, System.ComponentModel.INotifyPropertyChanged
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
        /// Fixed identifier for this item kind; a loaded configuration replaces it with the stored
        /// attribute value.
        /// </summary>
        private string _guid = "4A154B97-59F7-4281-9029-BF4196E2A31B";
        [XmlAttribute]
        public string GUID
        {
            get { return _guid; }
            set { _guid = value; }
        }

        private string _displayName = "FM HostMemberSortMark";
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
            // The local copy guards against the last handler detaching between the null check and
            // the invocation.
            System.ComponentModel.PropertyChangedEventHandler handler = PropertyChanged;
            if (handler != null)
            {
                handler(this, new System.ComponentModel.PropertyChangedEventArgs(name));
            }
        }

        public string GetValue(Autodesk.Revit.DB.Element element)
        {
            // Backwards Compatibility
            var result = ParameterUtils.GetParameterValueString(element, "FM HostMemberSortMark");
            // Whitespace-only text counts as missing too, so the older parameter name is tried
            // whenever the newer one yields null, empty or blank text.
            if (string.IsNullOrWhiteSpace(result))
            {
                result = ParameterUtils.GetParameterValueString(element, "FM HostSortMark");
            }

            // Prefix and suffix are added after the fallback choice, so they wrap whichever
            // parameter supplied the value.
            return Prefix + result + Suffix;
        }

        public bool IsValueEmpty(Autodesk.Revit.DB.Element element)
        {
            // Unlike the sibling items, emptiness is judged from the composed value with the
            // prefix removed: with Prefix "H-", an empty suffix and a blank sort mark, "H-"
            // becomes "" and the result is true; with sort mark "12", "H-12" becomes "12" and the
            // result is false.
            var result = GetValue(element);
            // String.Replace throws on an empty old value, so a blank Prefix must skip the
            // replace; a blank composed value needs no stripping either.
            if (!string.IsNullOrWhiteSpace(Prefix) && 
                !string.IsNullOrWhiteSpace(result))
            {
                result = result.Replace(Prefix, "");
            }

            return string.IsNullOrWhiteSpace(result);
        }
    }
}
