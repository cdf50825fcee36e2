/*
 * Opens the custom framing joins window as a modal dialog, keyed by a fixed window id. If that
 * window is already open, ShowForm returns null without showing anything. Otherwise it builds a
 * config manager for the active document, collapses the first grid column, sets a 750×700 size,
 * and applies any saved window settings. It also hooks the closing handler before showing the
 * dialog.
 */
using ZenveFen.Common.UI;
using ZenveFen.CommonControls.UI.TreeConfiguration;
using ZenveFen.ElementExtentions;
using ZenveFen.Revit.FramingExtensions4D.Classes.Utils;

namespace ZenveFen.Revit.FramingExtensions4D.Classes.Joins.CustomFramingJoins.ViewModel
{
    public class TMainWindow2CustomJoinVmShower : TMainWindow2Shower<CustomJoinVmTreeWindowVM>
    {
        public TMainWindow2CustomJoinVmShower(): base("5F473F2F-77D7-4059-ADA5-B4E045063A73")
        {

        }

        public static bool? ShowForm(Autodesk.Revit.UI.UIApplication uiApp)
        {
            var h = new TMainWindow2Shower<CustomJoinVmTreeWindowVM>("5F473F2F-77D7-4059-ADA5-B4E045063A73");
            if (!h.WasAlreadyOpened)
            {
                TreeConfigWindowHelper.SetTemplateDictionaries(h.Form);

                var ui = new Ac.WpfControls.IntegerUpDown();

                h.ConfigManager = new CustomJoinVmConfigManager(h.Form, uiApp.ActiveUIDocument.Document, "");
                h.Form.DocHolder = new DocumentContainer(uiApp);
                // A zero-width first column plus a disabled splitter keeps that column hidden and
                // stops it being dragged open.
                h.Form.grid.ColumnDefinitions[0].Width = new System.Windows.GridLength(0);
                h.Form.GridSplitter.IsEnabled = false;
                h.Form.BindCurrentConfig(h.ConfigManager.GetCurentConfigVM());
                h.Form.Width = 750;
                h.Form.Height = 700;
                h.Form.HelpUrl = ZenveFen.Utilities.AppDomainUtils.ConfigAppDomain.GetHelpUrl();
                h.Form.Title = FramingLocalizationUtils.GetString("globalCaptionCustoJoinsForm");
                ConfigurableWindowSettings formSettings = ConfigurableWindowSettings.Get("CustomFramingJoinWindowSettings.xml");
                if (formSettings != null)
                {
                    formSettings.ApplySettings(h.Form);
                }

                h.Form.Closing += ConfigurableWindowSettings.formSheathingConfiguration_Closing;

                return h.Form.ShowDialog();
            }

            return null;
        }
    }
}
