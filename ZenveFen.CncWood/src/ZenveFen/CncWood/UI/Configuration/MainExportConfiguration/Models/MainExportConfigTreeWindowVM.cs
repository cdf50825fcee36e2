/*
 * Builds the node and tab tree of the export configuration window around one ExportConfiguration
 * object. The constructor keeps the configuration and a file naming filler and subscribes to the
 * configuration's PropertyChanged. It then runs InitTabs, which adds a common settings node and an
 * export settings node whose extra tabs depend on Core.SawType. For two machine types it also adds
 * an advanced setup node. Every tab's Data is that same configuration, and on each property change
 * SettingsChangeed passes SAS to each tab's RefreshTabImages.
 */
using ZenveFen.CommonControls.UI.ItemsSelection;
using ZenveFen.CommonControls.UI.TreeConfiguration.Classes;
using ZenveFen.CommonControls.UI.TreeConfiguration.Classes.Interfaces;
using ZenveFen.CncWood.BuisnessLogic.Providers;
using ZenveFen.CncWood.ExporterConfiguration;
using ZenveFen.ElementExtentions;
using ZenveFen.ElementExtentions.StorageClasses.CNC.DataClasses;
using ZenveFen.Revit.FramingExtensions4D.Classes.CNC.MarkingConfig.NamingRules;
using ZenveFen.Revit.WPFStyles.ObservableCollections;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Windows.Controls;

namespace ZenveFen.CncWood.UI.Configuration.MainExportConfiguration.Models
{
	public class MainExportConfigTreeWindowVM : TreeWindowVM
	{
		private FileNamingPartsFiller _fileNamingPartsFiller;
		private ExporterConfiguration.ExportConfiguration _sas;

		public ExporterConfiguration.ExportConfiguration SAS { get => _sas; set => _sas = value; }

		private string TreeImagesBasePath => @"pack://application:,,,/ZenveFen.Revit.FramingExtensions4D;component\Forms\PartConfiguration\Resources\Images\Tree\";

		public MainExportConfigTreeWindowVM(ExporterConfiguration.ExportConfiguration sas, FileNamingPartsFiller fileNamingPartsFiller)
		{
			_sas = sas;
			// The handler is attached before InitTabs, so any property change on the
			// configuration, including those made while filling the file naming data below,
			// triggers a refresh.
			_sas.PropertyChanged += SettingsChangeed; 
			_fileNamingPartsFiller = fileNamingPartsFiller;

			InitTabs();
		}

		private void InitTabs()
		{
			CommonSettingsTab commonSettingsTab = new CommonSettingsTab();
			commonSettingsTab.TabOutterImageVisible = false;
			commonSettingsTab.GroupBoxDisplayName = null;
			// All tabs share this one object as Data, so an edit made in any tab lands in the same
			// configuration the window was opened with.
			commonSettingsTab.Data = _sas;

			string displayNameCommonSetings = Ac.Mui.Localization.GetString("globalCaptionCommonSettings", "Common Settings");
			ObservableCollectionEx<ITreeViewTabProvider> tabProviderCollectionCommonSetings = new ObservableCollectionEx<ITreeViewTabProvider>
			{
				commonSettingsTab
			};

			TreeViewNodeProvider commonSettingsNode = new TreeViewNodeProvider(displayNameCommonSetings, tabProviderCollectionCommonSetings, "CommonSettings");
			commonSettingsNode.ImageResourceName=@"pack://application:,,,/ZenveFen.CncWood;component\UI\Configuration\MainExportConfiguration\Resources\Tree\MainSettings.png";
			this.TreeNodes.Add(commonSettingsNode);

			#region Export Settings
			List<ITreeViewTabProvider> exportSettingsCollcetion = new List<ITreeViewTabProvider>();

			#region export parameters

			ExportSettingsTab exportSettingsTab = new ExportSettingsTab();
			exportSettingsTab.TabOutterImageVisible = false;
			exportSettingsTab.GroupBoxDisplayName = null;
			exportSettingsTab.Data = _sas;
			exportSettingsCollcetion.Add(exportSettingsTab);


			#endregion export parameters

			if (Core.SawType == CncType.EasyFrame)
			{
				#region File name
				FileNamingTab fileNamingTab = new FileNamingTab();
				fileNamingTab.TabOutterImageVisible = false;
				fileNamingTab.GroupBoxDisplayName = null;

				// The stored naming parts are replaced by the filler's result first, because the
				// view model on the next line is built from that list together with the available
				// FileNamingParams.
				_sas.FileNamingConfigByParams.FileNamingByParams = _fileNamingPartsFiller.FillFileNamingParts(_sas.FileNamingConfigByParams.FileNamingByParams);
				_sas.FileNamingConfigByParams.FileNamingByParamsVM = NamingRuleByParameter.InitNamigRulesViewModel(_sas.FileNamingConfigByParams.FileNamingByParams, _fileNamingPartsFiller.FileNamingParams);

				// The saved split parameter guid picks the preselected entry among
				// SplitToFilesParams; see InitSplitByParameterVM for the fallback.
				_sas.FileNamingConfigByParams.SplitByParameterVM = InitSplitByParameterVM(_sas.FileNamingConfigByParams.SplitByParameterGuid, _fileNamingPartsFiller.SplitToFilesParams);


                fileNamingTab.Data =_sas;

                exportSettingsCollcetion.Add(fileNamingTab);
				#endregion File name
			}

			if (Core.SawType == CncType.IJack300 || Core.SawType == CncType.IJack500)
			{
				#region Cuts naming
				CutsNamingTab cutsNamingTab = new CutsNamingTab();
				cutsNamingTab.TabOutterImageVisible = false;
				cutsNamingTab.GroupBoxDisplayName = null;
				cutsNamingTab.Data = _sas;

                exportSettingsCollcetion.Add(cutsNamingTab);
				#endregion Cuts naming
			}

			// Tab order in this node follows insertion: for EasyFrame it is export then file
			// naming, for IJack300 or IJack500 export then cuts naming, and for other types the
			// export tab alone.
			TreeViewNodeProvider exportSettingsDXF = new TreeViewNodeProvider(Ac.Mui.Localization.GetString("globalCaptionExportSettings", "Export Settings"), new ObservableCollectionEx<ITreeViewTabProvider>(exportSettingsCollcetion), "ExportSettings");
			exportSettingsDXF.ImageResourceName = @"pack://application:,,,/ZenveFen.CncWood;component\UI\Configuration\MainExportConfiguration\Resources\Tree\ElementIdTree.png";
			this.TreeNodes.Add(exportSettingsDXF);

			#endregion

			if (Core.SawType == CncType.Rodlingsport || Core.SawType == CncType.Rodlingsautomat)
			{
				#region Advance Settings

				AdvancedSetupConfigurationTab advancedSetupConfigurationTab = new AdvancedSetupConfigurationTab();
				advancedSetupConfigurationTab.TabOutterImageVisible = false;
				advancedSetupConfigurationTab.GroupBoxDisplayName = null;
				advancedSetupConfigurationTab.Data = _sas;

				string displayNameadvancedSetupConfiguration = Ac.Mui.Localization.GetString("globalCaptionAdvancedSetupConfiguration", "Advanced Setup Configuration");
				ObservableCollectionEx<ITreeViewTabProvider> tabProvideradvanceSetupDXF = new ObservableCollectionEx<ITreeViewTabProvider>
				{
					advancedSetupConfigurationTab
				};

				TreeViewNodeProvider exportSettingsadvanceSetup = new TreeViewNodeProvider(displayNameadvancedSetupConfiguration, tabProvideradvanceSetupDXF, "AdvancedSetupConfiguration");
				exportSettingsadvanceSetup.ImageResourceName = @"pack://application:,,,/ZenveFen.CncWood;component\UI\Configuration\MainExportConfiguration\Resources\Tree\AdditionalSettings.png";
				this.TreeNodes.Add(exportSettingsadvanceSetup);

				#endregion


			}

			// This runs after all nodes are added, so the initial refresh reaches every tab
			// created above.
			SettingsChangeed(null, null); //Wywolanie to w celu ustawienia obrazka w trybie projektowania
		}


		/// <summary>
		/// Maps each available parameter to a display item keyed by its Guid and labelled by
		/// NameSource. It selects the item whose Guid equals the saved one, or else the first item;
		/// for example, a saved guid absent from [A, B] selects A. An empty list passes a null
		/// selection, and any exception, such as a null list, returns null.
		/// </summary>
		private ComboBoxViewModel<BimCore.Models.Parameters.ParamInfo> InitSplitByParameterVM(string splitByParameterGuid, List<BimCore.Models.Parameters.ParamInfo> avaiableParams)
		{
			ComboBoxViewModel<BimCore.Models.Parameters.ParamInfo> res = null;

			try
			{
				var initialList = avaiableParams.Select(x => new Common.Model.DisplayModel<BimCore.Models.Parameters.ParamInfo>(x.Guid, x.NameSource, x)).ToList();

				var selected = initialList.Find(x => x.Value.Guid == splitByParameterGuid) ?? initialList.FirstOrDefault();
				res = new ComboBoxViewModel<BimCore.Models.Parameters.ParamInfo>(initialList, selected);
			}
			catch (Exception)
			{
			}

			return res;
		}


		/// <summary>
		/// Finds a public method named RefreshTabImages on each tab by reflection and invokes it
		/// with SAS, skipping tabs without one. Sender and event arguments are never read, so
		/// passing nulls is valid. Exceptions are caught per tab, so a tab that throws does not
		/// stop the others from refreshing.
		/// </summary>
		public void SettingsChangeed(object sender, PropertyChangedEventArgs e)
		{
			try
			{
				foreach (var treeNode in TreeNodes)
				{
					foreach (var tab in treeNode.TabsProvider)
					{
						try
						{
							var interf = tab?.GetType()?.GetMethod("RefreshTabImages");
							if (interf == null) continue; //Jezeli metoda nie istnieje nie rob nic

							interf.Invoke(tab, new object[] { this.SAS });
						}
						catch
						{

						}
					}
				}
			}
			catch
			{
			}
		}
	}
}
