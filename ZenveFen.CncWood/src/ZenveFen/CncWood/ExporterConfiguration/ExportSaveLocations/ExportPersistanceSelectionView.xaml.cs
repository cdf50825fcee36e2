/*
 * Code-behind for a WPF user control; its constructor only builds the layout defined in markup.
 */
using System.Windows.Controls;

namespace ZenveFen.CncWood.ExporterConfiguration.ExportSaveLocations
{
    public partial class ExportPersistanceSelection : UserControl
    {
        public ExportPersistanceSelection()
        {
            InitializeComponent();
        }
    }
}
