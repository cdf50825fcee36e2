/*
 * Opens the marking configuration dialog, at most one instance at a time. It wraps each category's
 * filter list in a three-filter view model and creates the config manager, which loads the
 * configurations and selects one. It then applies saved window settings and shows the window
 * modally. On close, the window's size and position are written to the same settings file, so the
 * next opening restores them.
 */
using System.Collections.Generic;
using ZenveFen.BimCore.Models.Parameters;
using ZenveFen.Common.Filtering.Implementations;
using ZenveFen.Common.Filtering.Interfaces;
using ZenveFen.Common.Filtering.Model;
using ZenveFen.Common.UI;    
using ZenveFen.CommonControls.UI.TreeConfiguration;
using ZenveFen.CommonControls.UI.TreeConfiguration.Classes;
using ZenveFen.CommonControls.UI.TreeConfiguration.Configuration;
using Autodesk.Revit.DB;
using System.ComponentModel;
using ZenveFen.Revit.FramingExtensions4D.Classes.CNC.MarkingConfig;
using ZenveFen.ElementExtentions;
using Element = Autodesk.Revit.DB.Element;
using ZenveFen.Repository.Configuration;
using ZenveFen.Repository.Repositories.Interfaces;
using ZenveFen.Utilities;

namespace ZenveFen.Revit.FramingExtensions4D.Classes.CNC.MarkingConfig
{
    public class MarkingConfigTMainWindowShower : TMainWindow2Shower<MarkingConfigTreeWindowVM>
    {
        public MarkingConfigTMainWindowShower(Document doc, string activateConfiguration = "") : base("3C9BA0AE-3C01-463D-809C-CFEBAA947C9B")
        {

        }

        public static bool? ShowForm(string title, MarkingConfigTreeWindowVM nodes, DocumentContainer docH, string helpURl, MarkingConfigUISettings visibilitySettings, string parentConfigDirectory, Dictionary < MarkingUiCategory, List<IFilterBy<Element, Parameter, object>>> filtersByCategories, Dictionary<MarkingUiCategory, List<ParamInfo>> availableNamingPartsByCategories)
        {
            // The key identifies this window; when one is already open, nothing is built and null
            // is returned instead of a dialog result.
            var shower = new TMainWindow2Shower<MarkingConfigTreeWindowVM>("CEC6D986-4261-4343-AC1C-1C3CD3D5552F");
            if (!shower.WasAlreadyOpened)
            {

                // Keyed by the input categories; each view model is built from that category's own
                // filter list.
                var filteringVmsByCategories = new Dictionary<MarkingUiCategory, FilteringBy3ViewModel<Autodesk.Revit.DB.Element, Autodesk.Revit.DB.Parameter, object>>();
                foreach (var keyValue in filtersByCategories)
                {
                    // Categories without filters get no view model, so consumers must expect
                    // missing keys.
                    if (!keyValue.Value.IsNullOrEmptyIList())
                    {
                        filteringVmsByCategories.Add(keyValue.Key, FilteringBy3ViewModel<Element, Parameter, object>.ConstructFilteringViewModel(keyValue.Value));
                    }
                }

                TreeConfigWindowHelper.SetTemplateDictionaries(shower.Form);
                // The manager's constructor already selects the stored default configuration, so
                // the binding below shows that configuration.
                shower.ConfigManager = new MarkingConfigConfigManager(shower.Form, docH, visibilitySettings, parentConfigDirectory, filteringVmsByCategories, availableNamingPartsByCategories);
                shower.Form.DocHolder = docH;
                shower.Form.VisibilitySettings = visibilitySettings;
                // This binding runs after DocHolder and VisibilitySettings are set on the form
                // just above.
                shower.Form.BindCurrentConfig(shower.ConfigManager.GetCurentConfigVM());
                // Fallback size used only when no saved window settings exist; the settings
                // applied below override it.
                shower.Form.Width = 1000;
                shower.Form.Height = 750;
                shower.Form.HelpUrl = helpURl;
                shower.Form.Title = title;
                var predefinedDimensionFormConfigSettings = ConfigurableWindowSettings.Get("NamingConfigWindowSettings.xml");
                // When Get returns null, ?. skips this step and the fallback size and the default
                // position stay.
                predefinedDimensionFormConfigSettings?.ApplySettings(shower.Form);
                // Size and position are saved on every close, including cancel, under the same
                // file name read above.
                shower.Form.Closing += formConfiguration_Closing;
                return shower.Form.ShowDialog();
            }
            return null;
        }

        /// <summary>
        /// Runs on every close of this form; a failure while saving is caught and Cancel is left
        /// alone, so the window still closes.
        /// </summary>
        public static void formConfiguration_Closing(object sender, CancelEventArgs e)
        {

            try
            {
                var window = (System.Windows.Window)sender;
                // The new settings object holds only size and location, taken from the window's
                // current Width, Height, Left and Top.
                var predefinedDimensionFormConfigSettings = new ConfigurableWindowSettings();
                predefinedDimensionFormConfigSettings.WindowSize = new System.Windows.Size(window.Width, window.Height);
                predefinedDimensionFormConfigSettings.WindowLocation = new System.Windows.Point(window.Left, window.Top);
                predefinedDimensionFormConfigSettings.Persist("NamingConfigWindowSettings.xml");
            }
            catch
            {

            }
        }
    }
}
