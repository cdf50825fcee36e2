/*
 * A dialog that exposes a length value and a Revit document as properties and binds to itself. OK
 * sets DialogResult to true and Cancel sets it to false, and each then closes the window, so a
 * caller can check the ShowDialog result before reading ApiLengthValue.
 */
using System.Windows;
using System.Windows.Controls;
using Autodesk.Revit.DB;

namespace ZenveFen.Revit.FramingExtensions4D.Forms
{
    /// <summary>
    /// Interaction logic for GetValueLength.xaml
    /// </summary>
    public partial class GetValueLength : Window
    {

        private double _apiLengthValue;
        Document _doc;
        public double ApiLengthValue { get => _apiLengthValue; set => _apiLengthValue = value; }
        public Document Doc { get => _doc ; set => _doc = value ; }
        public GetValueLength()
        {
            InitializeComponent();
            this.DataContext = this;
        }

        private void buttonOK_Click(object sender, RoutedEventArgs e)
        {
            DialogResult = true;

            Close();
        }

        private void buttonCancel_Click(object sender, RoutedEventArgs e)
        {
            DialogResult = false;

            Close();
        }
    }

}
