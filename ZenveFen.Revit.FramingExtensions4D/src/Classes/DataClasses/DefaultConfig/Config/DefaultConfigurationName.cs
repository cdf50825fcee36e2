namespace ZenveFen.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.Config;

using System.Linq;
using Autodesk.Revit.DB;
using ZenveFen.Utilities;
using ZenveFen.Revit.FramingExtensions4D.Classes.XmlConfigurations;

public class DefaultConfigurationName
{
  /// <summary>
  /// The file name is static and settable, so changing it affects every read and write of the
  /// default for the whole process.
  /// </summary>
  private static string _fileName = "DefaultConfig.xml";


  private string _configurationName = "";

  public static string FileName
  {
    get
    {
      return _fileName;
    }
    set
    {
      _fileName = value;
    }
  }

  /// <summary>
  ///   Gets or sets the configuration.
  /// </summary>
  /// <value>The configuration.</value>
  public string ConfigurationName
  {
    get
    {
      return _configurationName;
    }
    set
    {
      _configurationName = value;
    }
  }

  /// <summary>Persists the specified document.</summary>
  /// <param name="doc">The document.</param>
  /// <param name="configurationName">sets a default configuration.</param>
  public void Persist(Document doc, string configurationName = "")
  {
    try
    {

      //////set the new config path 

      {
        // A non-blank configurationName becomes the stored default before the file is written.
        if (!string.IsNullOrWhiteSpace(configurationName))
        {
          ConfigurationName = configurationName;
        }
        {
          var path = AppDomainUtils.ApplicationData.GetFolderNameInFolder("configs",
            AppDomainUtils.ApplicationData.GetApplicationDataAndToolFolder());

          var pathName = System.IO.Path.Combine(path, FileName);

          var USE_LIBRARY_BUILD__NO_RESOURCES = FrameConfigurationInfo.USE_LIBRARY;
          // Library builds keep the default file in the configurations repository folder instead
          // of the per-user configs folder. GetConfig has to resolve the same path.
          if (USE_LIBRARY_BUILD__NO_RESOURCES)
          {
            path = WallPlusConfigRepository.GetConfigurationsRepositoryPath(true);
            pathName = System.IO.Path.Combine(path,
              FileName);
          }
          AppDomainUtils.ApplicationData.SerializeXmlWithPath(this, pathName);
        }
      }
    }
    catch
    {
    }
  }

  
  /// <summary>
  /// Never returns null: a missing file, an unreadable file or a wrong type all yield an instance
  /// with an empty name.
  /// </summary>
  public static DefaultConfigurationName GetConfig( )
  {
    try
    {
      var path = AppDomainUtils.ApplicationData.GetFolderNameInFolder("configs",
        AppDomainUtils.ApplicationData.GetApplicationDataAndToolFolder());

      var pathName = System.IO.Path.Combine(path, FileName);

      var USE_LIBRARY_BUILD__NO_RESOURCES = FrameConfigurationInfo.USE_LIBRARY;

      if (USE_LIBRARY_BUILD__NO_RESOURCES)
      {
        path = WallPlusConfigRepository.GetConfigurationsRepositoryPath(true);
        pathName = System.IO.Path.Combine(path,
          FileName);
      }

      //////set the new config path 
      var x = AppDomainUtils.ApplicationData.DeserializeXmlFromPath(
        typeof(DefaultConfigurationName), pathName, false) ;

      var y = x as DefaultConfigurationName;

      if( y != null )
      {
        return y;
      }
    }
    catch
    {
    }

    return new DefaultConfigurationName();
  }


  /// <summary>
  ///     Reads the default configuration file from the configs folder, gets the configuration name from it and looks
  ///     that name up in the configurations repository.
  /// </summary>
  /// <returns></returns>
  public static DefaultFrameInfo GetCurrentConfig()
  {
    var x = GetConfig();
    // A blank stored name means no default was chosen, so the first cached configuration is used.
    var USE_DEFAULT = string.IsNullOrWhiteSpace(x.ConfigurationName);
    var crrentRepo = WallPlusConfigRepository.GetCachedConfigurationsRepository(false);

    if (USE_DEFAULT)
    {
      return GetFrameConfiguration(crrentRepo);
    }

    // The cached repository is tried first; only on a miss does the lookup go through the slower
    // by-name search.
    var y = crrentRepo?.GetConfiguration(x.ConfigurationName);
    if (y != null)
    {
      return y;
    }

    //more expensive check, information is not likely to change during execution.
    var z = WallPlusConfigRepository.GetConfigurationByName(x.ConfigurationName);
    if (z == null)
    {
      z = GetFrameConfiguration(crrentRepo);
    }
    return z;
  }

  

  /// <summary>
  /// Never returns null: an empty or missing cache yields a new FrameConfigurationInfo with default
  /// values.
  /// </summary>
  private static FrameConfigurationInfo GetFrameConfiguration(WallPlusConfigRepository cachedRepo)
  {
    FrameConfigurationInfo returnValue = null;

    if (cachedRepo?.Configurations != null && cachedRepo.Configurations.Any())
    {
      returnValue =
        cachedRepo.Configurations.FirstOrDefault().Item;
    }
    if (returnValue == null)
    {
      returnValue = new FrameConfigurationInfo();
    }

    return returnValue;
  }
}
