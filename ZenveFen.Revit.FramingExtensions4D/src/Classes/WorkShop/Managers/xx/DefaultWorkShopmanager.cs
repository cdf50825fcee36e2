/*
 * A serializable workshop drawing configuration that bundles sheet, tag, material take-off,
 * part-list schedule, single schedule and assembly view settings. The document constructor loads
 * each of these from the given document and then refreshes the values; the parameterless
 * constructor leaves them all null for XML deserialization. Persist stamps Date and writes the
 * object to an XML file, and AssemblyInfo copies Date and ConfigurationName onto each assembly
 * made with it.
 */
using System;
using System.ComponentModel;
using System.Xml.Serialization;
using Autodesk.Revit.DB;
using ZenveFen.Repository.Configuration;
using ZenveFen.Repository.Configuration.Interfaces;
using ZenveFen.Revit.FramingExtensions4D.Classes.WorkShop.VM;
using ZenveFen.Revit.FramingExtensions4D.Forms.SmartAssemblies.DimensioningConfig;
using ZenveFen.BimCore;
using ZenveFen.Revit.FramingExtensions4D.Classes.XmlConfigurations;

namespace ZenveFen.Revit.FramingExtensions4D.Classes.WorkShop.Managers.xx {
  [Serializable]
  public class DefaultWorkShopmanager : WorkShopmanagerBase, IXmlConfiguration, IXmlConfigurationWithPersistance<DefaultWorkShopmanager> {
    /// <summary>
    /// Held only through Doc, which is excluded from XML, so a loaded configuration has no document
    /// until Doc is set.
    /// </summary>
    private Document _doc;

    private SheetTemplateConfigItem _sheetConfig;
    private TagTemplateConfigItem _tagConfig;
    private MaterialTakeOffTemplateConfigItem _takeOffConfig;
    private ScheduleTemplateConfigItem _scheduleConfig;
    private ScheduleTemplateConfigItem _singleScheduleConfig;
    private AssemblyViewConfig _assemblyViewsConfig;

    /// <summary>
    /// When the configuration was last saved (UTC); assemblies made with it keep this date.
    /// </summary>
    public DateTime Date = DateTime.Now;

    /// <summary>
    /// XML deserialization needs this; every config item and Doc stay null until they are filled
    /// in.
    /// </summary>
    public DefaultWorkShopmanager() {
    }

    public DefaultWorkShopmanager(Document doc) {
      Doc = doc;
      _sheetConfig = SheetTemplateConfigItem.GetConfig(Doc);
      _tagConfig = TagTemplateConfigItem.GetConfig(Doc);
      _takeOffConfig = MaterialTakeOffTemplateConfigItem.GetConfig(Doc);
      // The part-list and single schedule settings come from two separate template files through
      // the same loader.
      _scheduleConfig = ScheduleTemplateConfigItem.GetConfig(Doc, "PartListTemplate.xml");
      _singleScheduleConfig = ScheduleTemplateConfigItem.GetConfig(Doc, "ScheduleTemplate.xml");
      _assemblyViewsConfig = AssemblyViewConfig.GetConfig(doc);
      // Runs last and receives this, once every config item above has been loaded.
      AssemblyViewConfigRepository.RefreshConfigValuesAfterReadFromFile(doc, false, this, null);
    }

    public ScheduleTemplateConfigItem SingleScheduleConfig {
      get {
        return _singleScheduleConfig;
      }

      set {
        _singleScheduleConfig = value;
      }
    }

    public AssemblyViewConfig AssemblyViewsConfig {
      get {
        return _assemblyViewsConfig;
      }

      set {
        _assemblyViewsConfig = value;
      }
    }

    public override ScheduleTemplateConfigItem ScheduleConfig {
      get {
        return _scheduleConfig;
      }

      set {
        _scheduleConfig = value;
      }
    }

    public override MaterialTakeOffTemplateConfigItem TakeOffConfig {
      get {
        return _takeOffConfig;
      }

      set {
        _takeOffConfig = value;
      }
    }

    public override TagTemplateConfigItem TagConfig {
      get {
        return _tagConfig;
      }

      set {
        _tagConfig = value;
      }
    }

    public override SheetTemplateConfigItem SheetConfig {
      get {
        return _sheetConfig;
      }

      set {
        _sheetConfig = value;
      }
    }

    [XmlIgnore]
    public SmartAssembliesSettingsVM Settings {
      get {
        return null;
      }
    }

    #region Pointer

    [XmlIgnore]
    public Document Doc {
      get {
        return _doc;
      }

      set {
        _doc = value;
      }
    }

    #endregion
    #region IDataErrorInfo and more..

    /// <summary>
    /// Only edits to the listed AssemblyViewConfigItem properties re-run the uniqueness check over
    /// AssemblyViewsConfig for this document and configuration name; any exception, such as one
    /// from a null AssemblyViewsConfig, is swallowed.
    /// </summary>
    public void OnItemPropertyChanged(object sender, PropertyChangedEventArgs e) {
      try {
        if(e.PropertyName == nameof(AssemblyViewConfigItem.AssemblieViewType) || e.PropertyName == nameof(AssemblyViewConfigItem.ViewTemplateId) || e.PropertyName == nameof(AssemblyViewConfigItem.CreateView) || e.PropertyName == nameof(AssemblyViewConfigItem.LayerType) || e.PropertyName == nameof(AssemblyViewConfigItem.ViewNumber) || e.PropertyName == nameof(AssemblyViewConfigItem.SheetNumberPostfix) || e.PropertyName == nameof(AssemblyViewConfigItem.SheetNumberPrefix)) {
          AssemblyViewsConfig.IsAllItemsUniquelyComparable(Doc, ConfigurationName);
        }
      }catch {}
    }
    #endregion

    /// <summary>
    /// Saves to the workshop drawing configuration folder as "&lt;name&gt;.xml", or
    /// "&lt;ConfigurationName&gt;.xml" when name is blank. Errors are swallowed.
    /// </summary>
    public void Persist(string name = "") {
      try {
        // Date is stamped before serializing so the written file carries the save time. With a
        // blank name and ConfigurationName "Walls", the file is Walls.xml in the configuration
        // folder, which is created first if it is absent.
        Date = DateTime.Now.ToUniversalTime();
        string path = GLOBAL_PARAMETERS.GetWorkshopDrawingConfigurationPath();
        if(!System.IO.Directory.Exists(path)) {
          System.IO.Directory.CreateDirectory(path);
        }
        string fileName = string.IsNullOrWhiteSpace(name) ? ConfigurationName : name;
        ZenveFen.Utilities.AppDomainUtils.ApplicationData.SerializeXmlWithPath(this, System.IO.Path.Combine(path, fileName + ".xml"));
      } catch {}
    }

    #region ASSEMBLY CONFIGURATION    Use
    /// <summary>
    /// USE THIS
    /// </summary>
    public GuidAndName GetConfigurationData() {
      // Pairs the GUID and ConfigurationName into one value.
      return new GuidAndName(GUID, ConfigurationName);
    }

    #endregion
  }
}
