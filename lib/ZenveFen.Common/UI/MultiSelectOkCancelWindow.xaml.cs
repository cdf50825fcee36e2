using System.Windows;

namespace ZenveFen.Common.UI
{
    /// <summary>
    /// A window listing items to check, with OK and Cancel (MultiSelectModelBase as the data
    /// context; its commands close the window).
    /// </summary>
    public partial class MultiSelectOkCancelWindow : Window
    {
        public MultiSelectOkCancelWindow()
        {
            InitializeComponent();
        }
    }
}
