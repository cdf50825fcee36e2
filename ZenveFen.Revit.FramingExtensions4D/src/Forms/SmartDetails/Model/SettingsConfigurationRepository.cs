/*
 * Loads the smart details configurations serialized as files in one folder, skipping the default
 * configuration file, and prepares each one for the current document. The constructor creates the
 * folder, reads the default configuration name info from it and calls ReLoad. Any failure there is
 * swallowed, so the configurations may stay unset. ReLoad rebuilds the whole set from disk, which
 * is why CreateDefaultConfiguration calls it after persisting. Lookups compare against the default
 * info's configuration name and, in some methods, fall back to the first configuration.
 */
using ZenveFen.Revit.Extentions.Common.ConfigurationFiles;
using ZenveFen.Repository.Common;
using ZenveFen.Repository.Repositories.Interfaces;
using ZenveFen.Revit.FramingExtensions4D.Forms.SmartDetails.VM.Tabs;
using Autodesk.Revit.DB;
using System;
using System.Collections.Generic;
using System.IO;
using Ac.Mui;
using System.Linq;
using ZenveFen.Revit.FramingExtensions4D.Classes.Utils;
using ZenveFen.Revit.FramingExtensions4D.Forms.SmartDetails.WorkShop;
using ZenveFen.ElementUtils;

namespace ZenveFen.Revit.FramingExtensions4D.Forms.SmartDetails.Model {
	public class SettingsConfigurationRepository : IConfigurationFilesRepositorySimple<SmartDetailsConfiguration> {
		private readonly string _path;
		private readonly Document _doc;
		private IEnumerable<DeserializedObjectFromFile<SmartDetailsConfiguration>> _configurations;
		private DefaultConfigurationNameAndCategoryProvider _defaultConfigInfo;
		public DefaultConfigurationNameAndCategoryProvider DefaultConfigInfo {
			get {
				return _defaultConfigInfo;
			}

			set {
				_defaultConfigInfo = value;
			}
		}

		public IEnumerable<DeserializedObjectFromFile<SmartDetailsConfiguration>> Configurations {
			get { return _configurations; }
			set { _configurations = value; }
		}

		public void SetConfigurations(IEnumerable<DeserializedObjectFromFile<SmartDetailsConfiguration>> configurations) {
			_configurations = configurations;
		}
		/// <summary>
		/// ReLoad passes this name as an exclusion, so the default settings file is never loaded as
		/// a configuration.
		/// </summary>
		readonly string _excludeFile = "_Default_Configuration.xml";
		public DateTime Date = DateTime.Now;

		public SettingsConfigurationRepository(string path, Document doc) {
			try {
				_path = path;
				_doc = doc;
				Directory.CreateDirectory(_path);
				_defaultConfigInfo = DefaultConfigurationNameAndCategoryProvider.GetDefaultConfigInfo(_path);
				ReLoad();
			} catch {
			}
		}

		/// <summary>
		/// An empty file name is replaced with the localized default configuration name. The
		/// configuration is persisted to folderName, added to the caller's list, and then the
		/// repository folder is reread.
		/// </summary>
		public SmartDetailsConfiguration CreateDefaultConfiguration(string folderName, string fileName, List<SmartDetailsConfiguration> configs, string elementCategory = null) {
			SmartDetailsConfiguration config = SmartDetailsConfiguration.GetDefaultConfiguration();
			if(!string.IsNullOrEmpty(elementCategory)) {
				config.ElementCategory = elementCategory;
			}
			if(string.IsNullOrEmpty(fileName)) {
				fileName = Localization.GetString("cDefaultSDConfiguration");
			}
			config.Persist(folderName, fileName);
			configs.Add(config);
			ReLoad();
			return config;
		}

		public SettingsConfigurationRepository() {
		}

		public static SettingsConfigurationRepository GetDummyRepository() {
			return new SettingsConfigurationRepository();
		}

		public string GetFullPath(string fileName) {
			return Path.Combine(_path, fileName);
		}

		/// <summary>
		/// Each configuration is first matched to the document and migrated, then its null rules,
		/// vertical line rules, detail settings group box and default cut geometry are initialized.
		/// </summary>
		public void ReLoad() {
			SerializedTypeProvider ser = new SerializedTypeProvider(_path);
			ser.ExcludeNames = new List<string>() { _excludeFile };
			_configurations = ser.GetObjectsAndFileInfoFromPath<SmartDetailsConfiguration>();
			foreach(var config in _configurations) {
				AfterDeserializeConfiguration(config);
				config.Item.InitializeNullRules();
				config.Item.InitializeLineVertivalRules();
				config.Item.InitDetailSettinsGroupBox();
				config.Item.SetDefaultCutGeometry();
			}
		}

		void AfterDeserializeConfiguration(DeserializedObjectFromFile<SmartDetailsConfiguration> config) {
			CheckElementsInDoc(config);
			MigrateConnectionTypeFromDepricatedVersions.GetMigrator().Migrate(config.Item);
		}

		/// <summary>
		/// Re-resolves the stored family symbol id against the document. If the id no longer
		/// resolves, it uses the id of a family symbol found by the stored type name, or -1 when
		/// none is found. A stored id equal to InvalidElementId is left untouched.
		/// </summary>
		private void CheckElementsInDoc(DeserializedObjectFromFile<SmartDetailsConfiguration> config) {
			if(config.Item.PointBased.DetailSettings!=null) {
				int idInt = config.Item.PointBased.DetailSettings.FamilySymbolID;
				ElementId id = new ElementId(idInt);
				if(id != ElementId.InvalidElementId) {
					var el = CollectorUtils.GetElement(_doc, id);
					if(el == null) {
						var elWithNAme = CollectorUtils.GetElementByName<FamilySymbol>(_doc, config.Item.PointBased.DetailSettings.FamilyTypeName);
						if(elWithNAme != null) {
							config.Item.PointBased.DetailSettings.FamilySymbolID = elWithNAme.Id.IntegerValue;
						}
						else {
							config.Item.PointBased.DetailSettings.FamilySymbolID = -1;
						}
					}
					else {
						config.Item.PointBased.DetailSettings.FamilySymbolID = el.Id.IntegerValue;
					}
				}
			}
		}

		/// <summary>
		/// Falls back to the first configuration whose name is not "-1" when the default name has
		/// no match or the first lookup throws.
		/// </summary>
		public DeserializedObjectFromFile<SmartDetailsConfiguration> GetDefaultConfig() {
			try {
				var item = Configurations.FirstOrDefault(x => x.Item.ConfigurationName == _defaultConfigInfo.ConfigurationName);
				if(item!=null) {
					return item;
				}
			} catch {
			}
			
			return Configurations.FirstOrDefault(x => x.Item.ConfigurationName!="-1");
		}

		/// <summary>
		/// Reloads when nothing is loaded. If neither the default name nor the first entry gives a
		/// configuration, for example when First throws on an empty list, it returns a new empty
		/// configuration, so the result is never null.
		/// </summary>
		public SmartDetailsConfiguration GetDefaultConfigItem() {
			try {
				if(_configurations.Count() == 0) {
					ReLoad();
				}
				SmartDetailsConfiguration item = GetConfigBaseInfo().FirstOrDefault(x => x.ConfigurationName == _defaultConfigInfo.ConfigurationName);
				if(item != null) {
					return item;
				}
				item = GetConfigBaseInfo().First() ;
				if(item != null) {
					return item;
				}
			} catch {
				//ignored
			}
			return new SmartDetailsConfiguration();
		}

		public List<SmartDetailsConfiguration> GetConfigBaseInfo(bool addToCount = false) {
			List<SmartDetailsConfiguration> configs = new List<SmartDetailsConfiguration>();
			try {
				foreach(var config in _configurations) {
					if(config != null) {
						configs.Add(config.Item);
					}
				}
			} catch {
			}
			return configs;
		}

		public List<SmartDetailsConfiguration> GetConfigBaseInfoWithoutDefault(bool addToCount = false) {
			List<SmartDetailsConfiguration> configs = new List<SmartDetailsConfiguration>();
			try {
				foreach(var config in _configurations) {
					// Leaves out the entry whose name equals the localized select-configuration
					// placeholder text.
					if(config != null && config.Item != null && config.Item.ConfigurationName != Localization.GetString("textboxSelectConfiguration")) {
						configs.Add(config.Item);
					}

				}
			} catch {
				//ignored
			}
			return configs;
		}

		/// <summary>
		/// Builds a fresh repository, so every call rereads and reprocesses the whole folder.
		/// </summary>
		public static SmartDetailsConfiguration GetConfigByName(Document doc, string configurationName, string path) {
			SettingsConfigurationRepository repo = new SettingsConfigurationRepository(path, doc);
			return repo.GetConfiguration(configurationName);
		}

		public SmartDetailsConfiguration GetConfiguration(string name) {
			SmartDetailsConfiguration tempConfig = null;
			try {
				// When no name matches, FirstOrDefault gives null, reading Item throws, and the
				// catch makes the method return null.
				tempConfig = Configurations.FirstOrDefault(x => x.Item.ConfigurationName == name).Item;
			} catch {
			}
			return tempConfig;
		}

		public static string GetConfigurationsRepositoryPath(bool createIfNotExists = true) {
			// The folder is the common tool folder, then "Configurations", then the configuration
			// prefix. A failed directory creation is swallowed, and the path is still returned.
			string path = Path.Combine(ConfigurationRepositoryPathUtils.GetPathToCommonToolFolder(), "Configurations", GLOBAL_PARAMETERS.CONF_PREFIX);
			try {
				if(!Directory.Exists(path)) {
					if(createIfNotExists) {
						Directory.CreateDirectory(path);
					}
				}
			} catch {
			}
			return path;
		}
		/// <summary>
		/// Return default configuration
		/// </summary>
		/// <returns></returns>
		public SmartDetailsConfiguration GetCurrentConfig() {
			// Unlike GetDefaultConfigItem, this neither reloads nor falls back, so it returns null
			// when the default name has no match.
			SmartDetailsConfiguration config = null;
			try {
				if(_configurations.Count() > 0) {
					config = GetConfigBaseInfo().FirstOrDefault(x => x.ConfigurationName == _defaultConfigInfo.ConfigurationName);
				}
			} catch {
				//ignored
			}
			return config;
		}
	}
}
