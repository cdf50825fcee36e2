/*
 * Window that edits a SimpleCncExportConfiguration for a Revit document. The document constructor
 * opens the configuration, fills its selectable parameters from project information, warns when
 * that list is null or empty, and binds the configuration as the data context. Save persists and
 * closes only once both the project-name and object-number parameters are chosen; otherwise it
 * shows a prompt and the window stays open. A text-input handler blocks non-digit characters.
 */
using ZenveFen.CncUtils.Model;
using ZenveFen.Utilities;
using System.Text.RegularExpressions;
using System.Windows;
using System.Windows.Input;
using Autodesk.Revit.DB;
using ZenveFen.Revit.Extentions.Utilities;
using ZenveFen.CncUtils.Shared;

namespace ZenveFen.CncUtils.Forms
{
    /// <summary>
    /// Interaction logic for SimpleCncExportConfigurationWindow.xaml
    /// </summary>
    public partial class SimpleCncExportConfigurationWindow : Window
    {
        public SimpleCncExportConfigurationWindow()
        {
            InitializeComponent();
            Title = Ac.Mui.Localization.GetString("cConfigureExportParameters");
        }

        /// <summary>
        /// Chains to the parameterless constructor first, so the controls exist and the title is
        /// localized before the data context is set.
        /// </summary>
        public SimpleCncExportConfigurationWindow(Document doc):this()
        {

			var cfg = SimpleCncExportConfiguration.Open(doc, true);
			cfg.FillAvailableParametersFromProjectInfo(doc);
			// The warning does not stop the window from opening; the configuration is still bound
			// with its empty list.
			if (cfg.AvailableParameters.IsNullOrEmptyIList())
			{
				MessageBoxUtilities.ShowMessage(Ac.Mui.Localization.GetString("messageProjectInformationNoParameters"), System.Windows.Forms.MessageBoxIcon.Warning, true, suppressCheckbox: false);
			}

			this.DataContext = cfg;

			


		}

        private void Window_Loaded(object sender, RoutedEventArgs e)
        {            
        }

        private void buttonSave_Click(object sender, RoutedEventArgs e)
        {
            var dc = this.DataContext as SimpleCncExportConfiguration;
            // Nothing is saved when the data context is not a SimpleCncExportConfiguration or
            // either parameter is null.
            if (dc != null && dc.ProjectNameParameter!= null && dc.ObjectNumberParameter!=null)
            {
                dc.Save();
                this.Close();
            }
            else

                MessageBox.Show(Ac.Mui.Localization.GetString("messagePleaseSelectParametersGeneral"), Title, MessageBoxButton.OK, MessageBoxImage.Information);

        }

        private void buttonClose_Click(object sender, RoutedEventArgs e)
        {
            this.Close();
        }

        private void NumberValidationTextBox(object sender, TextCompositionEventArgs e)
        {
            try
            {
                var regex = new Regex("[^0-9]+");
                // Setting Handled cancels the input, so "5" reaches the box while "a" or "-" is
                // dropped.
                e.Handled = regex.IsMatch(e.Text);
            }
            catch
            {
                e.Handled = false;
            }
        }
    }
}
