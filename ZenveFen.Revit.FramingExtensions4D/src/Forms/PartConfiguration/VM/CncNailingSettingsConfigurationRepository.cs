/*
 * Loads CNC nailing configuration view models from the XML files in one folder, then finds one by
 * name, by GUID or as the default. The constructor creates the folder, reads the default-name
 * provider and calls ReLoad; it swallows any failure, which leaves Configurations null. Most
 * lookups call AddMissingConfigItems on what they return. Each static helper builds a new
 * repository from CncNailingConfigurationVM.GetPath, so every call reads the files from disk
 * again.
 */
namespace ZenveFen.Revit.FramingExtensions4D.Forms.PartConfiguration.VM;

using ZenveFen.Revit.FramingExtensions4D.Frame.Layers;
using ZenveFen.Repository.Common;
using ZenveFen.Repository.Configuration;
using ZenveFen.Repository.Repositories.Interfaces;
using System.Collections.Generic;
using System.IO;
using System.Linq;

public class CncNailingSettingsConfigurationRepository : IConfigurationFilesRepositorySimple<CncNailingConfigurationVM>
{
  /// <summary>
  /// This file name is passed to the deserializer as an excluded name during loading.
  /// </summary>
  string _excludeFile = "_Default_Configuration.xml";

  private string _path;
  /// <summary>
  /// Gets the full path of a file in the configuration folder.
  /// </summary>
  /// <returns></returns>
  public string GetFullPath(string fileName)
  {
    return Path.Combine(_path, fileName);
  }
  IEnumerable<DeserializedObjectFromFile<CncNailingConfigurationVM>> _configurations;
  public IEnumerable<DeserializedObjectFromFile<CncNailingConfigurationVM>> Configurations
  {
    get { return _configurations; }
  }

  private DefaultConfigurationNameProvider _defaultConfigInfo;
  public DefaultConfigurationNameProvider DefaultConfigInfo
  {
    get { return _defaultConfigInfo; }
    set { _defaultConfigInfo = value; }
  }


  public CncNailingSettingsConfigurationRepository(string path)
  {
    try
    {
      _path = path;

      // CreateDirectory does nothing if the folder already exists. If it throws,
      // _defaultConfigInfo and _configurations both stay null.
      Directory.CreateDirectory(_path);
      _defaultConfigInfo = DefaultConfigurationNameProvider.GetDefaultConfigInfo(_path);

      ReLoad();
    }
    catch { }
  }

  public static CncNailingSettingsConfigurationRepository GetConfigurationsRepository()
  {
    var path = CncNailingConfigurationVM.GetPath();
    return new CncNailingSettingsConfigurationRepository(path);
  }



  public void ReLoad()
  {
    var deserializer = new SerializedTypeProvider(_path);
    deserializer.ExcludeNames = new List<string>(new string[] { _excludeFile });
    // The result replaces the previously loaded set; files changed on disk only show up after
    // ReLoad runs.
    _configurations = deserializer.GetObjectsAndFileInfoFromPath<CncNailingConfigurationVM>(false);
  }

  /// <summary>
  /// Gets the default configuration.
  /// </summary>
  /// <returns>Nailing configuration</returns>
  public DeserializedObjectFromFile<CncNailingConfigurationVM> GetDefaultConfig()
  {
    try
    {
      // Matches on the name from the default-name provider. A null list, a null provider or an
      // item with a null Item throws here, which is swallowed before the fallback runs.
      var pairedVm = Configurations.FirstOrDefault(x => x.Item.ConfigurationName ==
        _defaultConfigInfo.ConfigurationName);
      if (pairedVm != null && pairedVm.Item != null)
      {
        pairedVm.Item.AddMissingConfigItems();

        return pairedVm;
      }
    }
    catch { }


    // This fallback is outside the try, so exceptions here reach the caller. The item it returns
    // has not had AddMissingConfigItems applied.
    return Configurations.FirstOrDefault(x => x.Item.ConfigurationName != "-1");
  }

  /// <summary>
  /// Gets the default configuration.
  /// </summary>
  /// <returns>Nailing configuration</returns>
  public CncNailingConfigurationVM GetDefaultConfigItem()
  {
    try
    {

      // Reloads from disk when nothing was loaded. If Configurations is null, Count throws, and
      // the catch leads to a new empty view model.
      if (Configurations.Count() == 0)
        ReLoad();

      var pairedVm = GetConfigBaseInfo().FirstOrDefault(x => x.ConfigurationName ==
        _defaultConfigInfo.ConfigurationName);


      if (pairedVm != null)
      {
        pairedVm.AddMissingConfigItems();

        return pairedVm;
      }

      // With no item matching the default name, the first loaded configuration is used.
      pairedVm = GetConfigBaseInfo().FirstOrDefault();


      if (pairedVm != null)
      {
        pairedVm.AddMissingConfigItems();
        return pairedVm;
      }
    }
    catch { }

    // Returned when nothing is loaded or any step failed, so callers always get a non-null object.
    return new CncNailingConfigurationVM();
  }

  public List<CncNailingConfigurationVM> GetConfigBaseInfo(bool addToCount = false)
  {
    var res = new List<CncNailingConfigurationVM>();
    // Entries with a null Item are skipped. An exception partway through returns the items
    // collected so far.
    try
    {
      foreach (var conf in Configurations)
      {
        if (conf != null && conf.Item != null)
        {
          conf.Item.AddMissingConfigItems();
          res.Add(conf.Item);
        }
      }
    }
    catch { }
    return res;
  }

  public List<CncNailingConfigurationVM> GetConfigBaseInfoWithoutDefault(bool addToCount = false)
  {
    var res = new List<CncNailingConfigurationVM>();
    try
    {
      foreach (var conf in Configurations)
      {
        if (conf != null && conf.Item != null)
        {
          // The "-- Select Configuration --" placeholder is dropped here; unlike
          // GetConfigBaseInfo, AddMissingConfigItems is not called.
          if (conf.Item.ConfigurationName != "-- Select Configuration --")
            res.Add(conf.Item);
        }
      }
    }
    catch { }
    return res;
  }

  public CncNailingConfigurationVM GetConfiguration(string name)
  {
    CncNailingConfigurationVM res = null;
    try
    {
      // With no match, FirstOrDefault returns null and reading .Item throws; the catch turns that
      // into a null result.
      res = Configurations.FirstOrDefault(x => x.Item.ConfigurationName == name)
        .Item;
      if (res != null)
        res.AddMissingConfigItems();
    }
    catch { }

    return res;
  }

  public CncNailingConfigurationVM GetConfiguration(HostObjectLayerConfigVM layerConfigVM)
  {
    CncNailingConfigurationVM res = null;
    try
    {
      try
      {
        // When a GUID is set, it takes priority: the layer's ConfigurationName is overwritten with
        // the name of the configuration that has that GUID. If no configuration matches, First
        // throws, the exception is swallowed and the existing name is kept.
        if (!string.IsNullOrWhiteSpace(layerConfigVM.ConfigurationGUID))
        {
          layerConfigVM.ConfigurationName = Configurations.First(x => x.Item.GUID == layerConfigVM.ConfigurationGUID).Item.ConfigurationName;
        }
      }
      catch { }

      // The lookup then goes by name, so a matching GUID and a stale name still resolve to the
      // GUID's configuration.
      return this.GetConfiguration(layerConfigVM.ConfigurationName);
    }
    catch { }

    return res;
  }

  public static CncNailingConfigurationVM GetDefaultConfigStatic()
  {
    var path = CncNailingConfigurationVM.GetPath();
    var repository = new CncNailingSettingsConfigurationRepository(path);
    return repository.GetDefaultConfigItem();
  }

  public static CncNailingConfigurationVM GetConfigByName(string configurationName)
  {
    var path = CncNailingConfigurationVM.GetPath();
    var repository = new CncNailingSettingsConfigurationRepository(path);
    return repository.GetConfiguration(configurationName);
  }


  /// <summary>
  /// Unlike the constructor, this checks that the folder exists and does not create it. When the
  /// path is blank, the folder is missing or loading fails, it returns null and leaves
  /// currentConfig unchanged.
  /// </summary>
  public static List<DeserializedObjectFromFile<CncNailingConfigurationVM>> GetSavedConfigs(ref CncNailingConfigurationVM currentConfig)
  {
    try
    {
      var path = CncNailingConfigurationVM.GetPath();
      if (!string.IsNullOrWhiteSpace(path) &&
        Directory.Exists(path))
      {
        var repository = new CncNailingSettingsConfigurationRepository(path);
        currentConfig = repository.GetCurrentConfig();
        if (currentConfig != null)
        {
          currentConfig.AddMissingConfigItems();
        }
        return repository.Configurations.ToList();
      }
    }
    catch { }
    return null;
  }

  /// <summary>
  /// Can return null; see GetCurrentConfig.
  /// </summary>
  public static CncNailingConfigurationVM GetSavedConfigCurrent()
  {
    var path = CncNailingConfigurationVM.GetPath();
    var repository = new CncNailingSettingsConfigurationRepository(path);
    return repository.GetCurrentConfig();

  }

  /// <summary>
  /// Returns null when nothing is loaded or no item matches the default configuration name; unlike
  /// GetDefaultConfigItem there is no fallback.
  /// </summary>
  public CncNailingConfigurationVM GetCurrentConfig()
  {
    CncNailingConfigurationVM res = null;
    try
    {
      // If loading failed, _configurations is null, Count throws, and null is returned.
      if (_configurations.Count() > 0)
      {
        res = GetConfigBaseInfo().FirstOrDefault(x => x.ConfigurationName ==
           _defaultConfigInfo.ConfigurationName);
        if (res != null)
        {
          res.AddMissingConfigItems();
        }

      }
    }
    catch { }
    return res;
  }
}
