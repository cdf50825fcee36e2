/*
 * Code-behind for the element identification view; its constructor only loads the XAML-defined
 * content through InitializeComponent.
 */
using System.Windows.Controls;

namespace ZenveFen.CncWood.ExporterConfiguration.ElementMarking
{
    /// <summary>
    /// Interaction logic for ElementIdentificationView.xaml
    /// </summary>
    public partial class ElementIdentificationView : UserControl
    {
        public ElementIdentificationView()
        {InitializeComponent();}
    }
}
