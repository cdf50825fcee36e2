/*
 * Truss section of ConfigurationVM, serialized as TrussExportSettings. It declares no properties,
 * so its XML element carries no data. It notifies changes through the same null-checked handler
 * copy as the other settings classes.
 */
using System.ComponentModel;
using System.Xml.Serialization;

namespace ZenveFen.Revit.FramingExtensions4D.Forms.CncExporter
{
    [XmlType("TrussExportSettings")]
    public class TrussExportSettingsVM : INotifyPropertyChanged
    {
        public TrussExportSettingsVM()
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
