/*
 * Opens the numbering setup window as a modal dialog for the active Revit document. ShowForm
 * creates the window shower, installs the template dictionaries, a configuration manager for the
 * active document and a document holder, hides the tree view and binds the current configuration
 * before sizing, titling and showing the dialog. It returns the dialog result, or null after
 * reporting any exception.
 */
using System;

using Ac.Gui.Forms;

using Autodesk.Revit.DB;
using Autodesk.Revit.DB.Events;
using Autodesk.Revit.UI;
using Microsoft.Win32;
using ZenveFen.ElementExtentions;
using ZenveFen.Utilities.AppDomainUtils;
using System.Windows.Controls;
using ZenveFen.Revit.FramingExtensions4D.Classes.Mark.Numbering;
using ZenveFen.CommonControls.UI.TreeConfiguration;
using ZenveFen.ElementUtils;
using ZenveFen.Revit.FramingExtensions4D.Classes.Framing.FramingServices;
using ZenveFen.Revit.FramingExtensions4D.Classes.Utils;
using ZenveFen.Repository.Configuration;
using ZenveFen.Revit.FramingExtensions4D.Classes.Mark.NumberingSetup.View.ViewModel;

namespace ZenveFen.Revit.FramingExtensions4D.Classes.Mark.NumberingSetup.View
{
    public class NumberingSetupView :
        TMainWindow2Shower<NumberingSetupTreeWindowVm>
    {
        /// <summary>
        /// Passes the same identifier string that ShowForm gives its own shower.
        /// </summary>
        public NumberingSetupView() : base("B6B08A2C-1B28-4F72-875B-40965A8DE127")
        {
        }

        public static bool? ShowForm(Autodesk.Revit.UI.UIApplication uiApp, string caption)
        {
            // ShowForm builds a plain TMainWindow2Shower with the same identifier rather than a
            // NumberingSetupView, so the constructor above plays no part in this path.
            var shower = new TMainWindow2Shower<NumberingSetupTreeWindowVm>("B6B08A2C-1B28-4F72-875B-40965A8DE127");
            try
            {
                TreeConfigWindowHelper.SetTemplateDictionaries(shower.Form);

                // The manager is created for the active document with an empty activation name, so
                // no particular configuration is requested.
                shower.ConfigManager = new NumberingSetupConfigurationManager(shower.Form,uiApp.ActiveUIDocument.Document,"");
                shower.Form.DocHolder = new DocumentContainer(uiApp);
                shower.HideTreeView();

                // The current configuration's view model is bound before the dialog opens, so the
                // window shows it from the start.
                shower.Form.BindCurrentConfig(shower.ConfigManager.GetCurentConfigVM());

                shower.Form.Width = 780;
                shower.Form.Height = 920;
                shower.Form.HelpUrl = ZenveFen.Utilities.AppDomainUtils.ConfigAppDomain.GetHelpUrl("");
                shower.Form.Title = caption;

                // Each selection change in the list switches the tab control to its third tab
                // (index 2); any exception from setting it is ignored.
                shower.Form.listBox.SelectionChanged +=
                        (sender, args) => { try { shower.Form.tc.SelectedIndex = 2; } catch { } };

                Common.UI.ConfigurabelWindowSettingsAutomatic.BindWindowSettingsToFile(shower.Form, "NumberingSetupWindowSettings.xml");
                // ShowDialog blocks until the window closes, and its result is returned to the
                // caller.
                return shower.Form.ShowDialog();
            }
            catch(Exception ex)
            {
                Ac.Gui.Forms.ExceptionHandler.Show(ex);
                shower.WasAlreadyOpened = false;
            }
            return default(bool?);
        }
    }
}
