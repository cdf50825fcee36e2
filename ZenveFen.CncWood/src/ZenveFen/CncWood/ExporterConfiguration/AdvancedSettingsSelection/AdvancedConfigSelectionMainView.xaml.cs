/*
 * Code-behind for a WPF user control whose content is declared entirely in its XAML.
 */
using System.Windows;
using System.Windows.Controls;

namespace ZenveFen.CncWood.ExporterConfiguration.AdvancedSettingsSelection
{
	/// <summary>
	/// AdvancedConfigSelectionMainView.xaml 的交互逻辑
	/// </summary>
	public partial class AdvancedConfigSelectionMainView : UserControl
	{
        public AdvancedConfigSelectionMainView()
        {
            // Builds the element tree declared in the XAML.
            InitializeComponent();
        }
	}
}
