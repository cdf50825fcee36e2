/*
 * Code-behind for a WPF user control with no logic beyond loading its XAML.
 */
using System.Windows;
using System.Windows.Controls;

namespace ZenveFen.CncWood.ExporterConfiguration.CncMachineSelection
{
	/// <summary>
	/// CncTypeSelectionView.xaml 的交互逻辑
	/// </summary>
	public partial class CncTypeSelectionView : UserControl
	{
		public CncTypeSelectionView()
		{
			// Loads the markup.
			this.InitializeComponent();
		}
	}
}
