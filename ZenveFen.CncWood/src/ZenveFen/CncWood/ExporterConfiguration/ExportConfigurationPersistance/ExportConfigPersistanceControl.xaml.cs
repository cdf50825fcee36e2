using System.Windows;
using System.Windows.Controls;

namespace ZenveFen.CncWood.ExporterConfiguration.ExportConfigurationPersistance
{
    /// <summary>
    /// The export configuration combo box with its save, save-as, rename and delete buttons, which
    /// ExportConfigManager wires to the repository.
    /// </summary>
    public partial class ExportConfigPersistanceControl : UserControl
    {
        public ExportConfigPersistanceControl()
        {
            InitializeComponent();
        }

        /// <summary>The window that holds the control, owner of the dialogs that its buttons open.</summary>
        public Window ParentWindow => Window.GetWindow(this);
    }
}
