/*
 * Holds where exported files go: a flag for the default location and an explicit folder path. It
 * is serialized as the MainExportSettings element inside ConfigurationVM. Each setter raises
 * PropertyChanged.
 */
using System.ComponentModel;
using System.Xml.Serialization;

namespace ZenveFen.Revit.FramingExtensions4D.Forms.CncExporter
{
    [XmlType("MainExportSettings")]
    public class MainExportSettingsVM : INotifyPropertyChanged
    {
        private bool _saveToDefaultLocation;

        /// <summary>
        /// Starts as an empty string rather than null, so a new configuration has a usable path
        /// value before anything is chosen.
        /// </summary>
        private string _saveFolder = string.Empty;

        /// <summary>
        /// Setting this flag leaves SaveFolder untouched; both values are stored independently.
        /// </summary>
        public bool SaveToDefaultLocation
        {
            get { return _saveToDefaultLocation; }
            set
            {
                _saveToDefaultLocation = value;

                OnPropertyChanged("SaveToDefaultLocation");
            }
        }

        public string SaveFolder
        {
            get { return _saveFolder; }
            set
            {
                _saveFolder = value;
                OnPropertyChanged("SaveFolder");
            }
        }


        public MainExportSettingsVM()
        {

        }


        #region INotifyPropertyChanged members

        public event PropertyChangedEventHandler PropertyChanged;

        protected void OnPropertyChanged(string name)
        {
            PropertyChangedEventHandler handler = PropertyChanged;
            if (handler != null)
            {
                handler(this, new PropertyChangedEventArgs(name));
            }
        }
        #endregion 
    }
}
