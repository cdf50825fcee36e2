using System.Windows;

namespace ZenveFen.CncUtils.ExportDestination.View
{
    /// <summary>
    /// The export destination dialog: where the exported files go (the project's folder or a
    /// custom one), with OK and Cancel.
    /// </summary>
    public partial class CncExportDestinationConfig : Window
    {
        public CncExportDestinationConfig()
        {
            InitializeComponent();
        }
    }
}
