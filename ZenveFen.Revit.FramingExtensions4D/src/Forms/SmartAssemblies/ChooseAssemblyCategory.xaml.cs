/*
 * Lets the user pick an assembly category: the given categories become the DataContext for the
 * XAML buttons, and a click stores the clicked button's Name in RESULT before closing.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media.Imaging;

namespace ZenveFen.Revit.FramingExtensions4D.Forms.SmartAssemblies
{
    /// <summary>
    /// Interaction logic for ChooseAssemblyCategory.xaml
    /// </summary>
    public partial class ChooseAssemblyCategory : Window
    {
        #region Deklaracje

        /// <summary>
        /// Stays an empty string when the window is closed through Cancel or any other way than a
        /// category button.
        /// </summary>
        public string RESULT = "";

        #endregion

        public ChooseAssemblyCategory(AvailableCategoriesInModel avail, BitmapImage icon)
        {
            InitializeComponent();
            Icon = icon;
            this.DataContext = avail;
        }

        private void Button_Click(object sender, RoutedEventArgs e)
        {
            // The result is the XAML Name of the clicked button, so renaming a button changes the
            // value callers read from RESULT.
            this.RESULT = ((Button)sender).Name;
            this.Close();
        }

        private void buttonCancel_Click(object sender, RoutedEventArgs e)
        {
            this.Close();
        }
    }
}
