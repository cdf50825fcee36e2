/*
 * Opens the CNC nailing configuration window as a modal dialog, keyed by a fixed GUID string that
 * the constructor and ShowForm share. ShowForm sets up the window only when the base reports it
 * was not already open: it merges the tab templates, creates a config manager for the active
 * document, binds the current configuration, sets size, help and title, applies saved window
 * settings and then shows the dialog.
 */
namespace ZenveFen.Revit.FramingExtensions4D.Forms.PartConfiguration.View;

using Autodesk.Revit.DB;
using Autodesk.Revit.UI;
using ZenveFen.CommonControls.UI.TreeConfiguration;
using ZenveFen.ElementExtentions;
using ZenveFen.Revit.FramingExtensions4D.Forms.PartConfiguration.VM;

public class TMainWindow2CncNailingConfigurationShower : TMainWindow2Shower<CncNailingConfigurationTreeWindowVM>
{
    // ==============================================
    // Constructor
    // ==============================================
    public TMainWindow2CncNailingConfigurationShower(Document doc, string activateConfiguration = "")
        : base("8A1DB7F8-26C5-4BEB-8F19-C0D445439D3A")
    {

    }

  /// <summary>
  /// Returns the dialog result, or null without showing anything when a window with this key is
  /// already open.
  /// </summary>
  public static bool? ShowForm(string title, CncNailingConfigurationTreeWindowVM nodes, UIApplication uiApp, string helpURl)
  {
    // The key must stay the same as the one in the constructor so both refer to the same window.
    var curropen = new TMainWindow2Shower<CncNailingConfigurationTreeWindowVM>("8A1DB7F8-26C5-4BEB-8F19-C0D445439D3A");
    if (!curropen.WasAlreadyOpened)
    {
      var dict = new System.Windows.ResourceDictionary();
      dict.Source = new System.Uri("pack://application:,,,/ZenveFen.Revit.FramingExtensions4D;component/Forms/PartConfiguration/View/TabTemplates.xaml", System.UriKind.RelativeOrAbsolute);
      curropen.Form.Resources.MergedDictionaries.Add(dict);

      // Needs an active UI document; uiApp.ActiveUIDocument must not be null.
      curropen.ConfigManager = new ConfigManagerCncNailingSettings(curropen.Form,
  uiApp.ActiveUIDocument.Document);

      curropen.Form.DocHolder = new DocumentContainer(uiApp);



      // The current configuration is bound before the saved window settings are applied, so those
      // settings can override the size set below.
      curropen.Form.BindCurrentConfig(curropen.ConfigManager.GetCurentConfigVM());

      curropen.Form.Width = 1151;
      curropen.Form.Height = 700;
      curropen.Form.HelpUrl = helpURl;
      curropen.Form.Title = title;

      // Saved settings are applied only when Get returns a non-null object; otherwise the 1151 ×
      // 700 size stays.
      var config = Common.UI.ConfigurableWindowSettings.Get("SheathingConfigutationWindowSettings.xml");
      if (config != null)
      {

        config.ApplySettings(curropen.Form);
      }

      curropen.Form.Closing += Common.UI.ConfigurableWindowSettings.formSheathingConfiguration_Closing;

      // ShowDialog blocks until the window closes, after which the shared Closing handler has run.
      return curropen.Form.ShowDialog();
    }
    return null;
  }
}
