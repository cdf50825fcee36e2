/*
 * Code-behind for a window that only loads its XAML-defined content and adds no behaviour of its
 * own.
 */
using System.Windows;

namespace ZenveFen.Revit.FramingExtensions4D.Classes.Joins.CustomFramingJoins.View.UserControls
{
    /// <summary>
    /// Interaction logic for TestMigrateJoinsWindow.xaml
    /// </summary>
    public partial class TestMigrateJoinsWindow : Window
    {
        public TestMigrateJoinsWindow()
        {
            InitializeComponent();
        }
    }
}
