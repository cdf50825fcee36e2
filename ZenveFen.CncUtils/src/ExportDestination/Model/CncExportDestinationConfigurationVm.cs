/*
 * View model for the export destination dialog. OK sets the dialog result, closes the window and
 * then saves the model. Cancel only closes the window and does not save. OK does nothing if no
 * window was given.
 */
using ZenveFen.Revit.WPFStyles.Base;

using System.Windows;

namespace ZenveFen.CncUtils.ExportDestination.Model
{
  public class CncExportDestinationConfigurationVm : BindableBase
  {
    public CncExportDestinationConfiguration Model { get; set; }
    
    public RelayCommand OkCommand { get; private set; }
    
    public RelayCommand CancelCommand { get; private set; }

    public CncExportDestinationConfigurationVm(CncExportDestinationConfiguration model, Window view)
    {
      Model = model;

      OkCommand = new RelayCommand((o) =>
      {
        if (view == null)
        {
          return;
        }

        view.DialogResult = true;
        view.Close();

        Model?.Persist();
      });

      CancelCommand = new RelayCommand((o) =>
      {
        view?.Close();
      });
    }
  }
}
