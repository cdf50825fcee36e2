/*
 * Code-behind for a WPF user control whose only logic is loading its XAML through
 * InitializeComponent.
 */
namespace ZenveFen.CncWood.ExporterConfiguration.ProjectInfo
{
    using System.Windows;
    using System.Windows.Controls;

    public partial class ProjectInformationView : UserControl
    {
        public ProjectInformationView()
        {
            this.InitializeComponent();
        }
    }
}
