/*
 * Opens the smart assemblies dimensioning rule window through the generic tree window shower,
 * keyed by one identifier string. If the window is not open yet, it creates the workshop config
 * manager. That manager starts from either a supplied list of settings with an integer, or a
 * configuration name. The method binds the current config, sets the icon, labels, title, size and
 * help link, and applies stored window settings. It then shows the window modeless or modal as
 * requested.
 */
using System.Windows;
using System.Windows.Media.Imaging;
using ZenveFen.Common.UI;
using ZenveFen.CommonControls.UI.TreeConfiguration;
using ZenveFen.CommonControls.UI.TreeConfiguration.Classes;
using ZenveFen.Revit.FramingExtensions4D.Classes;
using Autodesk.Revit.DB;
using ZenveFen.Revit.FramingExtensions4D.Classes.WorkShop.Managers.xx;
using ZenveFen.Revit.FramingExtensions4D.Forms.SmartAssemblies.DimensioningConfig;
using ZenveFen.Revit.FramingExtensions4D.Properties;
using System;
using System.Collections.Generic;
using ZenveFen.Repository.Configuration;

namespace ZenveFen.Revit.FramingExtensions4D.Forms
{
    public class TMainWindow2SmartAssembliesShower : TMainWindow2Shower<SmartAssembliesTreeWindowVM>
    {
        public TMainWindow2SmartAssembliesShower(Document doc, string activateConfiguration = "")
            : base("3C281D73-D0B0-4C44-A24B-3CFC23FD0836")
        {
        }

        public static bool? ShowSmartAssemblies(string title, Document document, string helpURl, bool modeless, BitmapImage icon, string configurationName, Tuple<List<SmartAssembliesSettingsVM>, int> activeConfigurations = null)
        {
            var conW = new TMainWindow2Shower<SmartAssembliesTreeWindowVM>("3C281D73-D0B0-4C44-A24B-3CFC23FD0836");
            if (!conW.WasAlreadyOpened)
            {
                TreeConfigWindowHelper.SetTemplateDictionaries(conW.Form);

                // When the tuple is given it takes precedence and configurationName is not used;
                // Item1 is the settings list and Item2 the integer passed with it.
                if (activeConfigurations != null)
                {
                    conW.ConfigManager = new ConfigManagerWorkShop(conW.Form, document, activeConfigurations.Item1
                        , activeConfigurations.Item2);
                }
                else
                {
                    conW.ConfigManager = new ConfigManagerWorkShop(conW.Form, document, configurationName);
                }

                // Binding waits until one of the two managers has been assigned.
                conW.Form.BindCurrentConfig(conW.ConfigManager.GetCurentConfigVM());

                conW.Form.Icon = icon;
                conW.Form.labelConfiguration.Content = "Dimensioning Rule";

                conW.Form.Title = title;
                conW.Form.Width = 1200;
                conW.Form.Height = 700;

                conW.Form.HelpUrl = helpURl;

                conW.Form.buttonOk.Content = "Save&Close";

                var cws = ConfigurableWindowSettings.Get("DimensioningWindowSettings.xml");
                // Without stored settings, the 1200 by 700 size and other values set above remain.
                if (cws != null)
                {
                    cws.ApplySettings(conW.Form);
                }

                conW.Form.Closing += ConfigurableWindowSettings.form_Closing;

                // In modeless mode Topmost keeps the window above others and Show returns at once.
                // Execution then falls through to return null, while modal mode returns the dialog
                // result.
                if (modeless)
                {
                    conW.Form.Topmost = true;
                    conW.Form.Show();
                }
                else
                {
                    return conW.Form.ShowDialog();
                }
            }

            // Null means either the window was already open or it was shown modeless.
            return null;
        }


    }
}
