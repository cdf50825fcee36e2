/*
 * Holds two lists of type entries as bindable combo box sources, raising PropertyChanged each time
 * a list is replaced.
 */
using System.Collections.Generic;
using System.ComponentModel;
using System.Xml.Serialization;
using System.Runtime.CompilerServices;
using ZenveFen.Revit.FramingExtensions4D.Classes.WorkShop.VM;

namespace ZenveFen.Revit.FramingExtensions4D.Forms.SmartDetails.VM.Tabs
{
    public class DetailSettingsTypesComboboxSource: INotifyPropertyChanged
    {
        /// <summary>
        /// XmlSerializer skips this list, so its contents are not saved with the settings.
        /// </summary>
        [XmlIgnore]
        public List<ElementAndIdAndName> AllStructuralTypes {
            get { return _allStructuralTypes;}
            set { 
                // Only assigning a new list notifies listeners; adding to the current List<T>
                // raises no event.
                _allStructuralTypes = value; 
                OnPropertyChanged(); 
            }
        }
        /// <summary>
        /// Starts empty rather than null, so bindings read an empty list before any assignment.
        /// </summary>
        private List<ElementAndIdAndName> _allStructuralTypes = new List<ElementAndIdAndName>();

        [XmlIgnore]
        public List<ElementAndIdAndName> LineBasedTypes
        {
            get { return _lineBasedTypes; }
            set
            {
                _lineBasedTypes = value;
                OnPropertyChanged();
            }
        }
        private List<ElementAndIdAndName> _lineBasedTypes = new List<ElementAndIdAndName>();

        public event PropertyChangedEventHandler PropertyChanged;
        protected virtual void OnPropertyChanged([CallerMemberName] string propertyName = null)
        {
            // The property name is filled in by the compiler from the calling setter; nothing is
            // raised without subscribers.
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }

    }
}
