/*
 * Dialog like the mapping view, but the caller must set DataContext and subscribe CloseView to the
 * view model's Close event, since only unsubscription happens here.
 */
using System.Windows;

namespace ZenveFen.CncWood.ExporterConfiguration.ExportConfigMapping
{
	public partial class ExportConfigMappingWithHierarchyView : Window
	{
		public ExportConfigMappingWithHierarchyView()
		{
			InitializeComponent();

			Loaded += MainView_Loaded;
		}
		
		void MainView_Loaded(object sender, RoutedEventArgs e)
		{
			(DataContext as Revit.WPFStyles.Base.ViewModelBase)?.ViewLoaded();

			Loaded -= MainView_Loaded;
		}

		public void CloseView(bool b)
		{
			DialogResult = b;
			((Revit.WPFStyles.Base.ViewModelBase) DataContext).Close -= CloseView;

			this.Close();
		}
	}
}
