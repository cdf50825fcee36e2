using System.Windows;

namespace ZenveFen.Revit.FramingExtensions4D.Forms.SmartDetails.View
{
    /// <summary>
    /// The three filters of a filtering window (FilteringBy3ViewModel as the data context), each
    /// a filter-by, its criteria and, from the second on, how it joins the one before it.
    /// </summary>
    public partial class ThreeFilterWindow : Window
    {
        public ThreeFilterWindow()
        {
            InitializeComponent();
        }

        private void buttonOK_Click(object sender, RoutedEventArgs e)
        {
            DialogResult = true;
        }
    }
}
