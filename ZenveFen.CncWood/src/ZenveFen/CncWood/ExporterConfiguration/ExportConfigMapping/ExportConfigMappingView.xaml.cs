/*
 * Dialog window that binds the given view model, runs its ViewLoaded once on first load, and
 * closes with the view model's boolean as DialogResult.
 */
using System.Windows;

namespace ZenveFen.CncWood.ExporterConfiguration.ExportConfigMapping
{
	/// <summary>
	/// Interaction logic for ExportConfigMappingView.xaml
	/// </summary>
	public partial class ExportConfigMappingView : Window
	{
		public ExportConfigMappingView(ExportConfigMappingViewModel vm)
		{
			InitializeComponent();
			DataContext = vm;

			Loaded += MainView_Loaded;

			vm.Close += CloseView;
		}

		void MainView_Loaded(object sender, RoutedEventArgs e)
		{
			(DataContext as Revit.WPFStyles.Base.ViewModelBase)?.ViewLoaded();
			
			// Detaching stops ViewLoaded from rebuilding the data if the window is loaded again.
			Loaded -= MainView_Loaded;
		}

		void CloseView(bool b)
		{
			DialogResult = b;
			((Revit.WPFStyles.Base.ViewModelBase) DataContext).Close -= CloseView;

			this.Close();
		}
	}
}
