/*
 * Opens the configuration window as a modal dialog and returns its result, or null when the shower
 * reports the window as already open. Setup runs in order: template dictionaries, the config
 * manager for the active document, the document holder, layout, binding of the current config,
 * size, help and title, window settings, then ShowDialog.
 */
using Autodesk.Revit.UI;
using ZenveFen.CommonControls.UI.TreeConfiguration;
using ZenveFen.Revit.FramingExtensions4D.Classes.Utils;

namespace ZenveFen.Revit.FramingExtensions4D.Classes.Roof.HipValley
{
  public class TMainWindow2ipValleyVmShower : TMainWindow2Shower<HipValleyVmTreeWindowVM>
  {
    public TMainWindow2ipValleyVmShower() : base("9EEE26CF-EA1A-41F1-9FC4-C0588043B109")
    { }

    public static bool? ShowForm(UIApplication uiApp)
    {
      
      TMainWindow2ipValleyVmShower shower = new TMainWindow2ipValleyVmShower();

      if (!shower.WasAlreadyOpened)
      {

        
        Ac.WpfControls.IntegerUpDown pomCustomJoin = new Ac.WpfControls.IntegerUpDown();


        TreeConfigWindowHelper.SetTemplateDictionaries(shower.Form);
        // uiApp must have an active document; otherwise this line throws.
        shower.ConfigManager =  new HipValleyConfigVmConfigManager(shower.Form, uiApp.ActiveUIDocument.Document);
        shower.Form.DocHolder = new ElementExtentions.DocumentContainer(uiApp);

        // Collapsing the first grid column and disabling the splitter hides the left pane.
        shower.Form.grid.ColumnDefinitions[0].Width = new System.Windows.GridLength(0);
        shower.Form.GridSplitter.IsEnabled = false;

        shower.Form.BindCurrentConfig(shower.ConfigManager.GetCurentConfigVM());

        shower.Form.Width = 880;
        shower.Form.Height = 600;
      

        shower.Form.HelpUrl = Utilities.AppDomainUtils.ConfigAppDomain.GetHelpUrl();
        shower.Form.Title = FramingLocalizationUtils.GetString("globalCaptionHipValleyConfiguration");
        
        ZenveFen.Common.UI.ConfigurabelWindowSettingsAutomatic.BindWindowSettingsToFile(shower.Form, "HipValleyConfigurationWindowSettings.xml");
        shower.Form.Closing += ZenveFen.Common.UI.ConfigurableWindowSettings.formSheathingConfiguration_Closing;
        bool? dialogResult = shower.Form.ShowDialog();
        
        return dialogResult;
      }
      else
      {
        return null;
      }
    }
  }
}
