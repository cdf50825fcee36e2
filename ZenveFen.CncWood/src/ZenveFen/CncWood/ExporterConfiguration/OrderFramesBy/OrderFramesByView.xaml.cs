/*
 * Code-behind for a WPF user control; its constructor calls InitializeComponent to load the
 * control's XAML markup.
 */
namespace ZenveFen.CncWood.ExporterConfiguration.OrderFramesBy
{
    using System.Windows;
    using System.Windows.Controls;
    using CommonControls.UI.Ordering;

    public partial class OrderFramesByView : UserControl
    {
        public OrderFramesByView()
        {
            this.InitializeComponent();
        }

    }
}
