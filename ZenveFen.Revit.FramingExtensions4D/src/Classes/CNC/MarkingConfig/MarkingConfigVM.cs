using System;
using System.CodeDom;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.Xml.Serialization;
using ZenveFen.CommonControls.Filtering;
using ZenveFen.CommonControls.Filtering.Implementations.Persistance;
using ZenveFen.Common.Filtering;
using ZenveFen.Common.Filtering.Model;
using ZenveFen.ElementUtils.StorageClasses;
using ZenveFen.Repository.Configuration;
using ZenveFen.Repository.Configuration.Interfaces;
using ZenveFen.Utilities;
using ZenveFen.ElementExtentions;
using Autodesk.Revit.DB;
using ZenveFen.Revit.FramingExtensions4D.Classes.CNC.MarkingConfig.NamingItem;
using ZenveFen.ElementUtils;
using ZenveFen.Revit.FramingExtensions4D.Classes.CNC.MarkingConfig.NamingItem.CNCItems;
using ZenveFen.Revit.WPFStyles.Base;
using ZenveFen.Revit.WPFStyles.ObservableCollections;
using ZenveFen.Revit.WPFStyles.Collections;
namespace ZenveFen.Revit.FramingExtensions4D.Classes.CNC.MarkingConfig
{
	/// <summary>
	/// CNC marking configuration
	/// </summary>
	public class MarkingConfigVM : BindableBase, IXmlConfiguration
	{
		/// <summary>
		/// Filtering view models are runtime-only and marked XmlIgnore. Only FilterRules and
		/// FilterDetailsRules are written to the XML file.
		/// </summary>
		private FilteringBy3ViewModel<Element, Parameter, object> _filteringVm;
		private FilteringBy3ViewModel<Element, Parameter, object> _filteringDetailsVm;
		/// <summary>
		/// Each rule starts from its default. XmlSerializer builds the object through the
		/// parameterless constructor and only replaces rules present in the file, so a missing
		/// element keeps its default.
		/// </summary>
		private CNCMarkingRule _platesMarkingRules = CNCMarkingRule.CreateDefaultPlatesNamigConfiguration();
		private CNCMarkingRule _studsMarkingRules = CNCMarkingRule.CreateDefaultStudsNamigConfiguration();
		private CNCMarkingRule _cltPanelsMarkingRules = CNCMarkingRule.CreateDefaultCltPanelsNamigConfiguration();
		private CNCMarkingRule _woodendetailsMarkingRules = CNCMarkingRule.CreateDefaultWoodenDetailsNamigConfiguration();
		/// <summary>
		/// Frames use a parameter-based rule type and are not returned by
		/// GetMarkingConfigForElementType.
		/// </summary>
		private CNCMarkingRuleByParameters _frameMarkingRules = CNCMarkingRuleByParameters.CreateDefaultFrameNamigConfiguration();

		/// <summary>
		/// Rules for Parameters filtering
		/// </summary>
		public FilteringRules FilterRules { get; set; } = new FilteringRules();

		/// <summary>
		/// Rules for Details filtering
		/// </summary>
		public FilteringRules FilterDetailsRules { get; set; } = new FilteringRules();

		/// <summary>
		/// Marking rules for CNC plates
		/// </summary>
		public CNCMarkingRule PlatesMarkingRules
		{
			// These rule setters raise no change notification. Only FilteringVM and
			// FilteringDetailsVM notify, through SetProperty.
			get { return _platesMarkingRules; }
			set { _platesMarkingRules = value; }
		}

		/// <summary>
		/// Marking rules for CNC Studs
		/// </summary>
		public CNCMarkingRule StudsMarkingRules
		{
			get { return _studsMarkingRules; }
			set { _studsMarkingRules = value; }
		}

		/// <summary>
		/// Marking rules for CNC Clt Panels
		/// </summary>
		public CNCMarkingRule CltPanelsMarkingRules
		{
			get { return _cltPanelsMarkingRules; }
			set { _cltPanelsMarkingRules = value; }
		}

		/// <summary>
		/// Marking rules for CNC Wooden details
		/// </summary>
		public CNCMarkingRule WoodenDetailsMarkingRules
		{
			get { return _woodendetailsMarkingRules; }
			set { _woodendetailsMarkingRules = value; }
		}


		/// <summary>
		/// Marking rules for CNC Frames
		/// </summary>
		public CNCMarkingRuleByParameters FrameMarkingRules
		{
			get { return _frameMarkingRules; }
			set { _frameMarkingRules = value; }
		}

		/// <summary>
		/// The filter vm
		/// </summary>
		[XmlIgnore]
		public FilteringBy3ViewModel<Element, Parameter, object> FilteringVM
		{
			get { return _filteringVm; }
			set { SetProperty(ref _filteringVm, value); }
		}

		/// <summary>
		/// The filter vm
		/// </summary>
		[XmlIgnore]
		public FilteringBy3ViewModel<Element, Parameter, object> FilteringDetailsVM
		{
			get { return _filteringDetailsVm; }
			set { SetProperty(ref _filteringDetailsVm, value); }
		}

		/// Guid
		private string _GUID = Guid.NewGuid().ToString();

		/// <summary>
		/// Configuration name
		/// </summary>
		private string _configurationName = @"";


		/// <summary>
		/// Constructor
		/// </summary>
		public MarkingConfigVM()
		{
		}

		/// <summary>
		/// Get marking config for element type
		/// </summary>
		/// <param name="type"></param>
		/// <returns></returns>
		public CNCMarkingRule GetMarkingConfigForElementType(CNCElementType type)
		{
			// There is no case for frames, so their rule must be read from FrameMarkingRules. Any
			// unlisted type yields null, which callers must handle.
			switch (type)
			{
				case CNCElementType.Plate:
				{
					return PlatesMarkingRules;
				}
				case CNCElementType.Stud:
				{
					return StudsMarkingRules;
				}
				case CNCElementType.Detail:
				{
					return WoodenDetailsMarkingRules;
				}
				case CNCElementType.CLTPanel:
				{
					return CltPanelsMarkingRules;
				}
				default:
					return null;
			}
		}

		/// <summary>
		/// Property changed
		/// </summary>
		public event PropertyChangedEventHandler PropertyChanged;

		/// <summary>
		/// GUID
		/// </summary>
		public string GUID
		{
			// A new instance gets a fresh Guid. Loading replaces it with the stored value, so the
			// identity survives a save and load.
			get { return this._GUID; }
			set { this._GUID = value; }
		}

		/// <summary>
		/// Configuration name
		/// </summary>
		public string ConfigurationName
		{
			get { return _configurationName; }
			set { _configurationName = value; }
		}

		/// <summary>
		/// Flag that indicates that configuration is read-only and it's not possible to override it's config
		/// </summary>
		/// <value>The is pedefined configuration.</value>
		public bool IsPedefinedConfig
		{
			get { return _IsPedefinedConfig; }
			set { _IsPedefinedConfig = value; }
		}

		/// <summary>
		/// Flag that indicates is configuration pedefined or custom
		/// </summary>
		private bool _IsPedefinedConfig;
		

		/// <summary>
		/// Persist the configuration
		/// </summary>
		public void Persist(string name, string parentDirectory)
		{
			// An exception is shown to the user and not thrown to the caller.
			try
			{
				// A blank directory falls back to GetPath, which also deletes the legacy folder.
				var finalParent = parentDirectory;

				if (string.IsNullOrWhiteSpace(parentDirectory))
				{
					finalParent = GetPath("");
				}

				if (!Directory.Exists(finalParent))
				{
					Directory.CreateDirectory(finalParent);
				}

				// A blank name saves under ConfigurationName. For example, a null name with
				// ConfigurationName "Walls" writes Walls.xml.
				if (string.IsNullOrWhiteSpace(name))
				{
					AppDomainUtils.ApplicationData.SerializeXmlWithPath(this, Path.Combine(finalParent, ConfigurationName + @".xml"));
				}
				else
				{
					AppDomainUtils.ApplicationData.SerializeXmlWithPath(this, Path.Combine(finalParent, name + @".xml"));
				}
			}
			catch (Exception ex)
			{
				ZenveFen.Revit.Extentions.Utilities.MessageBoxUtilities.ShowMessage(ex.Message, System.Windows.Forms.MessageBoxIcon.Error);
			}
		}

		/// <summary>
		/// Gets the configuration
		/// </summary>
		/// <returns></returns>
		public static MarkingConfigVM GetConfig()
		{
			// Builds an in-memory configuration with the default rules and flags it as predefined.
			// No file is read.
			var config = new MarkingConfigVM();
			config.ConfigurationName = @"Test";
			config.IsPedefinedConfig = true;

			return config;
		}

		/// <summary>
		/// Gets the specified name.
		/// </summary>
		/// <param name="name">The name.</param>
		static internal MarkingConfigVM Get(string name, string parentDirectory)
		{
			try
			{
				// Looks up name.xml in the given directory, or in the default folder when it is
				// blank. Returns null when the file cannot be read or deserialized.
				var finalParent = string.IsNullOrWhiteSpace(parentDirectory) ? GetPath("") : parentDirectory;
				var str = Path.Combine(finalParent, name + @".xml");

				var res = AppDomainUtils.ApplicationData.DeserializeXmlFromPath(typeof(MarkingConfigVM), str, false) as MarkingConfigVM;
				// Each loaded file is upgraded right away, so older files gain the newer rule
				// parts.
				if (res != null)
					res.AddMissingConfigItems();
				return res;
			}
			catch
			{
			}

			return null;
		}

		/// <summary>
		/// Add missing config items if  any
		/// </summary>
		public void AddMissingConfigItems()
		{
			// Runs on every load and must leave an upgraded config unchanged. The swap only fires
			// while the part name sits at index 0, and afterwards it sits at index 1. CLT panel
			// rules are not touched here, and wooden details get no annotation default.
			try
			{
				if (PlatesMarkingRules != null)
				{
					//set part name first is the custom, second always common.
					if (PlatesMarkingRules.CommonNamingRule != null && !PlatesMarkingRules.CommonNamingRule.RuleItems.IsNullOrEmptyIList() &&
						PlatesMarkingRules.CommonNamingRule.RuleItems[0] is CNCPartNameNI)
					{
						// Expects exactly two items and reorders them, so [PartName, Common]
						// becomes [Common, PartName].
						PlatesMarkingRules.CommonNamingRule.RuleItems = new TrulyObservableCollection<INamingItem>(
							new List<INamingItem>{
							PlatesMarkingRules.CommonNamingRule.RuleItems[1],
							PlatesMarkingRules.CommonNamingRule.RuleItems[0] });
					}
					//Set the moduleMark namer if inexistent
					if (PlatesMarkingRules.ModuleMarkNamingRule == null)
						PlatesMarkingRules.ModuleMarkNamingRule = CNCMarkingRule.CreateDefaultModuleMarkingRules();

					//Set the annotation namer if inexistent
					if (PlatesMarkingRules.AnnotationNamingRule == null)
						PlatesMarkingRules.AnnotationNamingRule = CNCMarkingRule.CreateDefaultAnnotationRules();
				}
				
				//Studs
				if (StudsMarkingRules != null)
				{
					//set part name first is the custom, second always common.
					if (StudsMarkingRules.CommonNamingRule != null && !StudsMarkingRules.CommonNamingRule.RuleItems.IsNullOrEmptyIList() &&
						StudsMarkingRules.CommonNamingRule.RuleItems[0] is CNCPartNameNI)
					{
						StudsMarkingRules.CommonNamingRule.RuleItems = new TrulyObservableCollection<INamingItem>(
							new List<INamingItem>
							{
								StudsMarkingRules.CommonNamingRule.RuleItems[1],
								StudsMarkingRules.CommonNamingRule.RuleItems[0]
							});
					}

					//Set the moduleMark namer if inexistent
					if (StudsMarkingRules.ModuleMarkNamingRule == null)
						StudsMarkingRules.ModuleMarkNamingRule = CNCMarkingRule.CreateDefaultModuleMarkingRules();

					//Set the annotation namer if inexistent
					if (StudsMarkingRules.AnnotationNamingRule == null)
						StudsMarkingRules.AnnotationNamingRule = CNCMarkingRule.CreateDefaultAnnotationRules();
				}

				//Details
				if (WoodenDetailsMarkingRules != null)
				{
					//set part name first is the custom, second always common.
					if (WoodenDetailsMarkingRules.CommonNamingRule != null && 
						!WoodenDetailsMarkingRules.CommonNamingRule.RuleItems.IsNullOrEmptyIList() && 
						WoodenDetailsMarkingRules.CommonNamingRule.RuleItems[0] is CNCPartNameNI)
					{
						WoodenDetailsMarkingRules.CommonNamingRule.RuleItems = new TrulyObservableCollection<INamingItem>(
							new List<INamingItem>
							{
								WoodenDetailsMarkingRules.CommonNamingRule.RuleItems[1],
								WoodenDetailsMarkingRules.CommonNamingRule.RuleItems[0]
							});
					}

					//Set the moduleMark namer if inexistent
					if (WoodenDetailsMarkingRules.ModuleMarkNamingRule == null)
						WoodenDetailsMarkingRules.ModuleMarkNamingRule = CNCMarkingRule.CreateDefaultModuleMarkingRules();
				}
			}
			catch
			{
				
			}
		}

		/// <summary>
		/// Returns the path depending upon app version
		/// </summary>
		/// <param name="directoryByMainConfig"></param>
		/// <returns></returns>
		public static string GetPath(string directoryByMainConfig)
		{
			//Delete old folders
			var wrongPlaces = new List<string>();
			// The folder without the V2 suffix is deleted on every call. This happens before the
			// path is chosen, even when directoryByMainConfig is given.
			wrongPlaces.Add(Path.Combine(AppDomainUtils.ApplicationData.GetApplicationDataAndToolFolder(), @"CNC Marking Configurations"));

			wrongPlaces.ForEach(x =>
			{
				InputOutputUtilities.DeleteDirectory(x);
			});

			var fileDir =
				Path.Combine(AppDomainUtils.ApplicationData.GetApplicationDataAndToolFolder(), @"CNC Marking Configurations V2");

			// A main-config directory overrides the default and uses a subfolder without the V2
			// suffix. For example, "Cfg" gives "Cfg\CNC Marking Configurations".
			if (!string.IsNullOrWhiteSpace(directoryByMainConfig))
			{
				fileDir = Path.Combine(directoryByMainConfig, "CNC Marking Configurations");
			}
			
			// A failure to create the folder is ignored, and the path is returned either way.
			// Persist tries to create it again.
			try
			{
				if (!Directory.Exists(fileDir))
	            {
	                Directory.CreateDirectory(fileDir); 
	            }
			}
			catch
			{

			}

			return fileDir;
		}
	}
}
