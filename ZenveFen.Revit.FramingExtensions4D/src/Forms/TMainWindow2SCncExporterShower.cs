/*
 * Shows the CNC exporter configuration window through the generic tree window shower, keyed by the
 * same identifier string in both the constructor and ShowForm. When the window is not already
 * open, ShowForm loads the XAML templates and creates the CNC exporter config manager for the form
 * and document. It then binds the manager's current config and sets size, help link and title.
 * Stored window settings are applied if any exist, the closing handler is hooked, and the window
 * is shown modally. The dialog result is returned, or null if the window was already open.
 */
using System.Windows;
using System.Windows.Controls;
using System.Xml.Serialization;
using Autodesk.Revit.DB;
using ZenveFen.Common.UI;
using ZenveFen.CommonControls.UI.TreeConfiguration;
using ZenveFen.CommonControls.UI.TreeConfiguration.Classes;
using ZenveFen.Repository.Configuration;
using ZenveFen.Revit.FramingExtensions4D.Classes.CNC;
using ZenveFen.Revit.FramingExtensions4D.Classes.WorkShop.Managers.xx;
using ZenveFen.Revit.FramingExtensions4D.Forms.SmartAssemblies.DimensioningConfig;
using ZenveFen.Revit.FramingExtensions4D.Properties;
using ZenveFen.Revit.WPFStyles;
using ZenveFen.ElementExtentions;
using ZenveFen.Repository;
using ZenveFen.Revit.Extentions;
using ZenveFen.Revit.Extentions.Utilities;
using static ZenveFen.Revit.Extentions.Utilities.ProgressUtilities;
using System;
using Autodesk.Revit.UI;
using Autodesk.Revit.ApplicationServices;
using ZenveFen.Revit.FramingExtensions4D.Forms.CncExporter;

namespace ZenveFen.Revit.FramingExtensions4D.Forms
{
    public class TMainWindow2SCncExporterShower : TMainWindow2Shower<ConfigTreeWindowCncExporterVM>
    {
        public TMainWindow2SCncExporterShower(Document doc, string activateConfiguration = "") : base("886EFEA3-92A7-45B6-8F08-6209710363AC")
        {
        }

        public static bool? ShowForm(string title, ConfigTreeWindowCncExporterVM nodes, Document document, string helpURl)
        {
            var conW = new TMainWindow2Shower<ConfigTreeWindowCncExporterVM>("886EFEA3-92A7-45B6-8F08-6209710363AC");
            // An already open window is left untouched and the call returns null.
            if (!conW.WasAlreadyOpened)
            {
                var templates = new ResourceDictionary();
                // Pack URI into this assembly's resources; the templates are merged before the
                // configuration is bound.
                templates.Source = new Uri("pack://application:,,,/ZenveFen.Revit.FramingExtensions4D;component/Classes/CNC/MarkingConfig/Templates.xaml", UriKind.RelativeOrAbsolute);
                conW.Form.Resources.MergedDictionaries.Add(templates);

                conW.ConfigManager = new ConfigManagerCncExporter(conW.Form, document);
                // ConfigManager must be assigned first, since its current config view model is
                // what gets bound.
                conW.Form.BindCurrentConfig(conW.ConfigManager.GetCurentConfigVM());

                // Dimensions
                conW.Form.Width = 1180;
                conW.Form.Height = 700;

                conW.Form.HelpUrl = helpURl;
                conW.Form.Title = title;
                var cws = ConfigurableWindowSettings.Get("CncExporterWindowSettings.xml");
                // A null result leaves the fixed size, title and help link set above in place.
                if (cws != null)
                {
                    cws.ApplySettings(conW.Form);
                }

                // Hooked before showing, so the handler runs when this window closes.
                conW.Form.Closing += ConfigurableWindowSettings.form_Closing;

                Hide(true);
                // Blocks until the window closes and returns its dialog result.
                return conW.Form.ShowDialog();
            }

            return null;
        }
    }
}
