/*
 * Opens the modal tree configuration window for either sheathing or part configurations, chosen by
 * the type argument. ShowForm maps the type to a window key, a caption id and a window-settings
 * file, then creates a shower for that key. ShowFormDetails sets up and shows the window only when
 * no window with that key is already open.
 */
using System.Windows;
using Ac.Mui;
using Ac.WpfControls;
using ZenveFen.CommonControls.UI.TreeConfiguration;
using ZenveFen.CommonControls.UI.TreeConfiguration.Classes;
using ZenveFen.Common.UI;
using ZenveFen.ElementExtentions;
using ZenveFen.Repository.Configuration;
using ZenveFen.Repository.Repositories.Implementations;
using ZenveFen.Revit.Extentions;
using ZenveFen.Revit.FramingExtensions4D.Forms.PartConfiguration.Controllers;
using ZenveFen.Utilities.AppDomainUtils;
using Castle.Core.Internal;

using ZenveFen.Revit.FramingExtensions4D.Classes.Parts;
using Autodesk.Revit.UI;

namespace ZenveFen.Revit.FramingExtensions4D.Forms.PartConfiguration.VM
	{
	public class TMainWindow2PartOrSheathingConfigurationShower
		{
		public static bool? ShowForm<T>( UIApplication uiApp, GenericRepository<T>? repository = null
			, bool saveConfigToDiskOnOkClick = true ) where T : class, IXmlConfiguration, IXmlConfigurationWithPersistance<T>, new()
			{
			string? formName = null;
			string? captionId = null;
			string? windowSettingsXmlName = null;

			System.Type layerConfigurationTree = typeof(T);

			// T must be SheathingConfigurationVM or PartConfigurationVM. For any other type the
			// three values stay null, and the null-forgiving operators below only silence the
			// compiler without checking anything at run time.
			if( layerConfigurationTree == typeof( SheathingConfigurationVM ) )
				{
				formName = "885E2319-03C4-4244-A7D1-415637538664";
				captionId = "cPartConfigurationForm";
				windowSettingsXmlName = "SheathingConfigutationWindowSettings.xml";
				}

			if( layerConfigurationTree == typeof( PartConfigurationVM ) )

				{
				formName = "E15FBE58-E4A4-471E-B4D3-7E87CDA0374A";
				captionId = "globalCaptionPartSettingsForm";
				windowSettingsXmlName = "PartConfigutationWindowSettings.xml";
				}

			// The form name is the key the shower uses to find a window that is already open, so
			// each configuration kind has at most one open window at a time.
			var shower = new TMainWindow2Shower<PartOrSheathingConfigurationTreeWindowVM<T>>(
							formName!, saveConfigToDiskOnOkClick );

			return ShowFormDetails( uiApp, shower, repository, captionId!, windowSettingsXmlName! );
			}

		private static bool? ShowFormDetails<T>( UIApplication uiApp
			, TMainWindow2Shower<PartOrSheathingConfigurationTreeWindowVM<T>> shower
			, GenericRepository<T>? repository, string messageIdLocalization, string windowSettingsXmlName ) 
			where T : class, IXmlConfiguration, IXmlConfigurationWithPersistance<T>, new()
			{
			if( !shower.WasAlreadyOpened )
				{
				TreeConfigWindowHelper.SetTemplateDictionaries( shower.Form );

				// Without a repository, the shared one from GetRepository is used with the general
				// config manager; a passed repository gets the single-configuration manager
				// instead. Setting ConfigManager also wires the window's save action, so it has to
				// happen before the current config is bound and the window is shown.
				if( repository == null )
					{
					repository =
						PartOrSheathingConfigurationVmRepository<T>.GetRepository();

					shower.ConfigManager = new PartOrSheathingConfigurationVmConfigManager<T>( shower.Form
						, uiApp.ActiveUIDocument.Document, repository );
					}
				else
					{
					shower.ConfigManager = new SinglePartOrSheathingConfigurationVmConfigManager<T>(
								shower.Form, uiApp.ActiveUIDocument.Document, repository );
					}

				//########################################################################

				shower.Form.DocHolder = new DocumentContainer( uiApp );


				//********************************
				shower.Form.BindCurrentConfig( shower.ConfigManager.GetCurentConfigVM() );
				shower.Form.Width = 1310;
				shower.Form.Height = 700;
				shower.Form.HelpUrl = ConfigAppDomain.GetHelpUrl();
				shower.Form.Title = ConfigAppDomain.GetComponentDisplayName() + ". " + Localization.GetString(messageIdLocalization);

				ConfigurabelWindowSettingsAutomatic.BindWindowSettingsToFile( shower.Form, windowSettingsXmlName );
				//********************************

				var dialogResult = shower.Form.ShowDialog();

				// ShowDialog blocks until the window closes. Null is also returned when the window
				// was already open and was only brought to the front.
				return dialogResult;
				}

			return null;
			}
		}
	}
