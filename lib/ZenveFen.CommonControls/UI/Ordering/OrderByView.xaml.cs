using System.Windows.Controls;

namespace ZenveFen.CommonControls.UI.Ordering
{
    /// <summary>
    /// Shows the choice of an ordering; its DataContext is an OrderByViewModel.
    /// </summary>
    public partial class OrderByView : UserControl
    {
        public OrderByView()
        {
            InitializeComponent();
        }
    }
}
