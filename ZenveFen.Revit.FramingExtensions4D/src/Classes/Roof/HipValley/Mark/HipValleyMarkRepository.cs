/*
 * Repository of mark configurations stored in a FramingExtensions4D\RoofMarkTypes folder inside
 * the directory that contains ApplicationData.AppMainDataPath. There is no built-in default, so a
 * predefined configuration can only come from a loaded file flagged IsPedefinedConfig.
 * GetConfiguration picks a configuration by the name derived from a frame layer type.
 */
using System.Collections.Generic;
using System.IO;
using System.Linq;
using ZenveFen.Repository.Configuration;
using ZenveFen.Revit.FramingExtensions4D.Frame.Layers;
using ZenveFen.Utilities.AppDomainUtils;

namespace ZenveFen.Revit.FramingExtensions4D.Classes.Roof.HipValley.Mark
{
  public class HipValleyMarkRepository : ConfigurationRepository<HipValleyMarkConfiguration>
  {
    public HipValleyMarkRepository() : base(GetPathToConfigs())
    {
    }

    public static HipValleyMarkRepository GetRepository()
    {
      return new HipValleyMarkRepository();
    }

    public static string GetPathToConfigs()
    {
      return Path.GetDirectoryName(ApplicationData.AppMainDataPath) + "\\FramingExtensions4D\\RoofMarkTypes";
    }

    protected override HipValleyMarkConfiguration GetPredefinedConfiguration()
    {
      return null;
    }

    /// <summary>
    /// The first flagged configuration wins; the result is null when none is flagged.
    /// </summary>
    protected override HipValleyMarkConfiguration GetPredefinedConfiguration(List<HipValleyMarkConfiguration> configurations)
    {
      return configurations.FirstOrDefault(x => x.IsPedefinedConfig);
    }


    public HipValleyMarkConfiguration GetConfiguration(FrameLayerType frameLayerType)
    {
      return GetConfigurationByName(frameLayerType.ToConfigurationName());
    }
  }
}
