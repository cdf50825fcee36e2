/*
 * Code-behind for a WPF window whose whole layout is declared in its XAML.
 */
using System.Windows;
using System.Windows.Controls;

namespace ZenveFen.CncWood.ExporterConfiguration.AdvancedSettingsSelection
{
    /// <summary>
    /// AdvancedConfigSelectionView.xaml 的交互逻辑
    /// </summary>
    public partial class AdvancedConfigSelectionView : Window
    {
        public AdvancedConfigSelectionView()
        {
            // Elements named in the XAML stay null until this call runs.
            InitializeComponent();
        }
    }
}
