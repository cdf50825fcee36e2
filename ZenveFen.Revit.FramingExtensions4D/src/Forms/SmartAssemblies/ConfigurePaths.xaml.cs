using System.Diagnostics;
using System.Windows;

namespace ZenveFen.Revit.FramingExtensions4D.Forms.SmartAssemblies
{
    /// <summary>
    /// Where the configuration files are kept: the personal folder and the shared folders of a
    /// ConfigurationPathConfig (its DataContext), each with its flag and a browse button. OK saves
    /// the settings through their Save command.
    /// </summary>
    public partial class ConfigurePaths : Window
    {
        private readonly string _helpUrl;

        public ConfigurePaths(string helpUrl)
        {
            InitializeComponent();
            _helpUrl = helpUrl;
        }

        private void buttonOK_Click(object sender, RoutedEventArgs e)
        {
            var settings = DataContext as ConfigurationPathConfig;
            if (settings != null && settings.Save.CanExecute(null))
            {
                settings.Save.Execute(null);
            }

            DialogResult = true;
            Close();
        }

        private void buttonCancel_Click(object sender, RoutedEventArgs e)
        {
            DialogResult = false;
            Close();
        }

        private void buttonHelp_Click(object sender, RoutedEventArgs e)
        {
            if (!string.IsNullOrWhiteSpace(_helpUrl))
            {
                Process.Start(_helpUrl);
            }
        }
    }
}
