/*
 * Wall section of ConfigurationVM, serialized as WallExportSettings. With no properties, its
 * element is empty. It offers change notification through a null-checked copy of the handler.
 */
using System.ComponentModel;
using System.Xml.Serialization;

namespace ZenveFen.Revit.FramingExtensions4D.Forms.CncExporter
{
    [XmlType("WallExportSettings")]
    public class WallExportSettingsVM : INotifyPropertyChanged
    {
        public WallExportSettingsVM()
        {

        }

        public event PropertyChangedEventHandler PropertyChanged;

        protected void OnPropertyChanged(string name)
        {
            PropertyChangedEventHandler handler = PropertyChanged;
            if (handler != null)
            {
                handler(this, new PropertyChangedEventArgs(name));
            }
        }
    }
}
