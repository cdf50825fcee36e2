using System.Windows.Controls;
using ZenveFen.CommonControls.UI.TreeConfiguration;
using ZenveFen.CommonControls.UI.TreeConfiguration.Classes;

namespace ZenveFen.Revit.FramingExtensions4D.Forms.FramingDimensioning.UI.ViewModels.TreeViewModels
{
    /// <summary>
    /// The tree of the dimensioning configuration window, and the configuration chosen in it.
    /// </summary>
    public class MainTreeViewModel : TreeWindowVM
    {
        public ConfigurationSelectionViewModel ConfigurationSelectionViewModel { get; } = new ConfigurationSelectionViewModel();

        /// <summary>
        /// Shows the window with this tree and the configurations in its combo box; the
        /// configuration chosen there stays selected. True when it was closed with OK.
        /// </summary>
        public bool ShowView()
        {
            var window = new TreeConfigMainWindow();
            window.cbConfigsA.DisplayMemberPath = "Name";
            window.cbConfigsA.ItemsSource = ConfigurationSelectionViewModel.MeasureConfigurations;
            window.cbConfigsA.SelectedItem = ConfigurationSelectionViewModel.SelectedMeasureConfiguration;
            window.cbConfigsA.SelectionChanged += (s, e) =>
                ConfigurationSelectionViewModel.SelectedMeasureConfiguration = ((ComboBox)s).SelectedItem as ModelWrappers.MeasureConfigurationWrapper;
            window.BindCurrentConfig(this);
            return window.ShowDialog() == true;
        }
    }
}
