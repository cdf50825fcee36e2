/*
 * WPF dialog for choosing the CNC machine type, with its lifetime tied to the view model. The view
 * model's Close event sets DialogResult and closes the window. Loaded triggers the view model's
 * ViewLoaded once. Closing asks the view model whether closing is allowed before letting it
 * proceed.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Forms;

using ZenveFen.Repository;
using ZenveFen.Revit.WPFStyles.Base;

namespace ZenveFen.CncWood.ExporterConfiguration.CncMachineSelection
{
    /// <summary>
    /// Interaction logic for CncTypeSelectionMainView.xaml
    /// </summary>
    public partial class CncTypeSelectionMainView : System.Windows.Window
    {
        public CncTypeSelectionMainView(CncTypeSelectionMainViewModel viewModel)
        {
            DataContext = viewModel;
            Closing += ViewClosing;
            Loaded += OptionsMainView_Loaded;
            viewModel.Close        += CloseView;
            
            InitializeComponent();

        }

        private void OptionsMainView_Loaded(object sender, RoutedEventArgs e)
        {
            ((CncTypeSelectionMainViewModel)DataContext).ViewLoaded();
            // Unsubscribing after the first call means the settings load only once, even if Loaded
            // fires again.
            Loaded -= OptionsMainView_Loaded;
        }

        private void ViewClosing(object sender, System.ComponentModel.CancelEventArgs e)
        {
            var viewModel = (ViewModelBaseWithUIValidation)DataContext;

            // If the view model refuses, the close is cancelled and all subscriptions stay in
            // place.
            if (!viewModel.CanClose(null))
            {
                e.Cancel = true;
                return;
            }

            // The handler is detached before viewModel.CloseView(true), so anything that call
            // raises on Close no longer reaches this window.
            viewModel.Close -= CloseView;
            viewModel.CloseView(true);
        }


        private void CloseView(bool b)
        {
            // DialogResult is set before closing so that the caller of ShowDialog receives it.
            // Detaching first prevents a second call into this handler.
            DialogResult = b;
            ((CncTypeSelectionMainViewModel)DataContext).Close -= CloseView;
            Close();
        }
    }
}
