/*
 * Code-behind for the frame settings view: it loads the XAML-defined components and ignores any
 * exception thrown during that load. It also provides a text-input handler that blocks typed text
 * containing anything other than the digits 0–9.
 */
using System;
using System.Windows.Input;
using System.Text.RegularExpressions;

namespace ZenveFen.CncWood.ExporterConfiguration.ExportedFrameSetup
{

    public partial class FrameElementsConfigurationView
    {
        public FrameElementsConfigurationView()
        {
            try
            {
                InitializeComponent();
            }
            catch (Exception)
            {
            }
        }

        private void NumberValidationTextBox(object sender, TextCompositionEventArgs e)
        {
            try
            {
                Regex regex = new Regex("[^0-9]+");
                // Setting Handled to true cancels the input, so typing "5" passes while "-" or "."
                // is blocked. Negative and decimal values therefore cannot be typed.
                e.Handled = regex.IsMatch(e.Text);
            }
            catch
            {
                e.Handled = false;
            }
        }
    }
}
