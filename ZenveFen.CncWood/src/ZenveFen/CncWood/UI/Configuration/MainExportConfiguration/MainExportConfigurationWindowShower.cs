/*
 * Opens the export configuration window as a modal dialog. ShowForm creates a shower keyed by a
 * fixed id and returns null without showing anything when WasAlreadyOpened reports true. Otherwise
 * it merges the template resources, attaches a config manager built from the form and document
 * container, and binds that manager's current config view model. It then sizes, titles and
 * decorates the form, applies any saved window settings, hooks the closing handler, and returns
 * the dialog result.
 */
using ZenveFen.CncWood.UI.Configuration.MainExportConfiguration.Controllers;
using ZenveFen.CncWood.UI.Configuration.MainExportConfiguration.Models;
using ZenveFen.CommonControls.UI.TreeConfiguration;
using ZenveFen.Common.UI;
using ZenveFen.ElementExtentions;
using Autodesk.Revit.DB;
using System;
using System.Windows.Media.Imaging;
using System.Windows;
using ZenveFen.Repository.Configuration;

namespace ZenveFen.CncWood.UI.Configuration.MainExportConfiguration
{
	internal class MainExportConfigurationWindowShower : TMainWindow2Shower<MainExportConfigTreeWindowVM>
	{
		public MainExportConfigurationWindowShower(Document doc, string activateConfiguration = "")
			: base("3F55A9A3-AAD7-4FF2-972F-72EF87A650A0")
		{

		}


		public static bool? ShowForm(string title, DocumentContainer docH, string helpURl)
		{
			TMainWindow2Shower<MainExportConfigTreeWindowVM> windowsShower = new TMainWindow2Shower<MainExportConfigTreeWindowVM>("3F55A9A3-AAD7-4FF2-972F-72EF87A650A0");
			// Null here tells the caller that no new dialog was shown, as opposed to the true or
			// false result of a closed dialog.
			if (windowsShower.WasAlreadyOpened)
				return null;

			windowsShower.Form.Resources.MergedDictionaries.Add(new ResourceDictionary
			{
				Source = new Uri(@"pack://application:,,,/ZenveFen.CncWood;component/UI/Configuration/MainExportConfiguration/Views/ConfigTemplates.xaml", UriKind.RelativeOrAbsolute)
			});

			windowsShower.ConfigManager = new MainExportConfigManager(windowsShower.Form, docH);
			windowsShower.Form.DocHolder = docH; //DocHolder cache
			// The manager must be assigned first, because the view model bound here comes from it.
			windowsShower.Form.BindCurrentConfig(windowsShower.ConfigManager.GetCurentConfigVM());

			windowsShower.Form.Width = 1151;
			windowsShower.Form.Height = 700;

			windowsShower.Form.HelpUrl = helpURl;
			windowsShower.Form.Icon = new BitmapImage(new Uri(@"pack://application:,,,/ZenveFen.CncWood;component/Resources/cnc16.png", UriKind.RelativeOrAbsolute));
			windowsShower.Form.Title = title;

			// Saved settings are applied after the fixed 1151 x 700 size, so stored values win;
			// when Get returns null, the defaults stay.
			ConfigurableWindowSettings.Get("MainExportConfigWindowSettings.xml")?.ApplySettings(windowsShower.Form);

			windowsShower.Form.Closing += ConfigurableWindowSettings.formCutOpeningConfiguration_Closing;

			// Blocks until the window closes.
			return windowsShower.Form.ShowDialog();
		}
	}
}
