/*
 * Code-behind for a WPF user control; its constructor only loads the XAML-defined content through
 * InitializeComponent.
 */
using System.Windows;
using System.Windows.Controls;

namespace ZenveFen.Revit.FramingExtensions4D.Forms.SmartAssemblies
{
    /// <summary>
    /// Interaction logic for Controls.xaml
    /// </summary>
    public partial class Controls : UserControl
    {
        public Controls()
        {
            InitializeComponent();

        }
    }
}
