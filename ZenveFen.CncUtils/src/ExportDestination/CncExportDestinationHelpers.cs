/*
 * Opens the CNC export destination settings as a modal WPF dialog, bound to a view model built
 * from the stored configuration and the view itself, and always reports success to Revit.
 */
namespace ZenveFen.CncUtils.ExportDestination
{
	public static class CncExportDestinationHelpers
	{
		public static Autodesk.Revit.UI.Result ShowConfigurationDialog(string title)
		{
			new ZenveFen.Revit.WPFStyles.WpfStylesHack();
			var v = new ZenveFen.CncUtils.ExportDestination.View.CncExportDestinationConfig();
			v.DataContext = new ZenveFen.CncUtils.ExportDestination.Model.CncExportDestinationConfigurationVm(ZenveFen.CncUtils.ExportDestination.Model.CncExportDestinationConfiguration.Get(), v);
			v.Title = title;
			v.ShowDialog();
			return Autodesk.Revit.UI.Result.Succeeded;
		}
	}
}
