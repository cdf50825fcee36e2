/*
 * Builds one mapping entry per supplied element, each offered the available export configurations
 * with one preselected, and ends the dialog through the OK or Close commands. The constructor only
 * stores its inputs and creates the commands. The entry list is built in ViewLoaded, which the
 * view calls after loading, so Items stays null until then. Configurations come from a repository
 * at the active configurations location, and a default one is created when it holds none. All
 * entries share one parameter descriptor that reads a string by the given parameter name.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows;
using ZenveFen.BimCore.Models.Parameters;
using ZenveFen.Common.ValueProviders.Implementations.ParameterValues.String;
using ZenveFen.Common.ValueProviders.Implementations.Parameters;
using ZenveFen.ElementExtentions;
using ZenveFen.ElementUtils;
using ZenveFen.Repository.Common;
using ZenveFen.Revit.WPFStyles.Base;
using Autodesk.Revit.DB;

namespace ZenveFen.CncWood.ExporterConfiguration.ExportConfigMapping
{
	public class ExportConfigMappingViewModel : ViewModelBaseWithUIValidation
	{
		#region Fields

		ParamInfo                        _configurationParameter;
		DocumentContainer                _docH;
		bool                             _anySelected;
		List<Element>                    _elements;
		ObservableCollection<ExportConfigMappingEntryViewModel<Element>> _items;
		object                           _selectedElement;

		readonly string _cncExportConfigurationParameterName;

		#endregion

		#region Properties

		public ObservableCollection<ExportConfigMappingEntryViewModel<Element>> Items
		{
			get => _items;
			set => SetProperty(ref _items, value);
		}
		public bool        AnySelected { get => _anySelected; set => SetProperty(ref _anySelected, value); }
		/// <summary>
		/// Setting SelectedElement also updates AnySelected, which gates the highlight command.
		/// </summary>
		public object      SelectedElement { get => _selectedElement; set {SetProperty(ref _selectedElement, value); AnySelected = value != null;} }

		public RelayCommandWithRS    HighlightElementsCommand { get; private set; }
		public RelayCommandWithRS    OkCommand { get; private set; }
		public RelayCommandWithRS    CloseCommand { get; private set; }

		#endregion


		#region Constructors

		public ExportConfigMappingViewModel(DocumentContainer docH, List<Element> elements, string cncExportConfigurationParameterName) 
		{
			_docH = docH;
			_elements = elements;
			_cncExportConfigurationParameterName = cncExportConfigurationParameterName;
			
			OkCommand = new RelayCommandWithRS(ExecuteOkCommand, CanExecuteOkCommand );
			CloseCommand = new RelayCommandWithRS(ExecuteCloseCommand ); 
			HighlightElementsCommand = new RelayCommandWithRS(ExecuteHighlightElementsCommand, CanExecuteHighlightElementsCommand );
		}


		public override void ViewLoaded()
		{
			this._configurationParameter = new ParamInfo()
			{
				ParameterProvider = new StringByParamValueProvider( new ParameterInstanceOrTypeByParameterNameProviderAndSharedOrNot(this._cncExportConfigurationParameterName, true) )
			};
			
			var repo = new ExportConfigRepository(Core.GetActiveConfigurationsLocation());
			var availableConfigurations = repo.GetConfigBaseInfo(false);

			// When Configurations is null, the comparison is false, so no default configuration is
			// created.
			if (repo.Configurations?.Count() == 0) {
				var cfg = new ExportConfiguration();
				cfg.IsPredefinedConfig = true;
				cfg.ConfigurationName = "Default Configuration";
				// A failed Persist is ignored, and the default still joins the in-memory list.
				try { cfg.Persist("Default Configuration"); } catch { }
				availableConfigurations.Add(cfg);

			}
			// Uses the first configuration unless the repository's default is in the list by GUID.
			var selectedConfiguration = availableConfigurations.FirstOrDefault();

			var defaultConfig = repo.GetDefaultConfig()?.Item;
			if (defaultConfig!=null && availableConfigurations.Any(x => x.GUID == defaultConfig.GUID))
				selectedConfiguration = availableConfigurations.Find(x => x.GUID == defaultConfig.GUID);

			var ma = new List<ExportConfigMappingEntryViewModel<Element>>();
			foreach (var element in _elements)
				ma.Add(new ExportConfigMappingEntryViewModel<Element>(null, element, availableConfigurations, selectedConfiguration, _configurationParameter));
			Items = new ObservableCollection<ExportConfigMappingEntryViewModel<Element>>(ma);
		}


		#endregion


		#region Command Handling

		bool CanExecuteHighlightElementsCommand(object obj)
		{
			try {
				return !_uiErrors.Any() && AnySelected;
			}
			catch {}

			return false;
		}

		void ExecuteHighlightElementsCommand(object obj)
		{
			try {
				// Highlights the elements of entries flagged IsSelected rather than
				// SelectedElement, and swallows any failure.
				var entries = Items.Where(x => x.IsSelected).Select(x=>x.E).ToList();
				entries.ShowAndSelectElements();
				_docH.RegenerateWithRefreshActiveView();
			}
			catch{}
		}

		bool CanExecuteOkCommand(object obj)
		{
			return !_uiErrors.Any();
		}

		void ExecuteOkCommand(object obj)
		{
			// Only OK sets VmResult before closing, and the Close command does not set it.
			VmResult = ViewModelResult.Windows_Ok;
			CloseView(true);
		}

		void ExecuteCloseCommand(object obj)
		{
			CloseView(false);
		}

		#endregion

	}
}
