/*
 * Matches frame layer types to configuration types and filters a set of configurations down to
 * those a given layer type may use. GetAllowed keeps the configurations whose Ct equals the type
 * MapTo returns for the same layer, and puts a none entry first. SecondaryFrame and Paneling share
 * the SecondaryFrame configurations, so the two switch tables must be kept in step.
 */
using System.Collections.Generic;
using System.Linq;
using Tallenex.Revit.Framing4D.UI.ViewModels;
using ZenveFen.Revit.FramingExtensions4D.Frame.Layers;

namespace ZenveFen.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.Config;

public static class ConfigurationTypeToFrameLayerTypeMapper
{
  /// <summary>
  ///   Gets the allowed configurations. configs that can be used by a framer group.
  /// </summary>
  /// <param name="configs">The configs.</param>
  /// <param name="ft">The ft.</param>
  /// <returns></returns>
  public static List<FrameConfigurationBase> GetAllowed(IEnumerable<FrameConfigurationBase> configs,
    FrameLayerType ft)
  {
    // Starts empty, so INVALID, an unlisted layer type, or a null configs (Where throws and the
    // catch leaves this untouched) all yield a list holding only the none entry.
    var returnValue = new List<FrameConfigurationBase>();

    try
    {
      switch (ft)
      {
        case FrameLayerType.Frame:
          returnValue = configs.Where(x => x.Ct == ConfigurationType.Wood).ToList();
          break;
        case FrameLayerType.Nailer:
          returnValue = configs.Where(x => x.Ct == ConfigurationType.WoodNailer).ToList();
          break;
        case FrameLayerType.Siding:
          returnValue = configs.Where(x => x.Ct == ConfigurationType.Siding).ToList();
          break;
        case FrameLayerType.VerticalSiding:
          returnValue = configs.Where(x => x.Ct == ConfigurationType.VerticalSiding).ToList();
          break;
        case FrameLayerType.WoodLog:
          returnValue = configs.Where(x => x.Ct == ConfigurationType.WoodLog).ToList();
          break;
        case FrameLayerType.Batting:
          returnValue = configs.Where(x => x.Ct == ConfigurationType.Batting).ToList();
          break;
        case FrameLayerType.SecondaryFrame:
        case FrameLayerType.Paneling:
          // Paneling layers draw from the same SecondaryFrame configurations as secondary framing.
          returnValue = configs.Where(x => x.Ct == ConfigurationType.SecondaryFrame).ToList();
          break;
        case FrameLayerType.INVALID:
          break;
      }
    }
    catch
    {
    }

    // Index 0 is the none entry for every layer type. For example, three Wood configurations for a
    // Frame layer give four items with none first.
    returnValue.Insert(0, FrameConfigurationBase.GetNone());
    return returnValue;
  }

  /// <summary>
  ///   Converts from layer to to configuration type. Needed in mapping external framer groups
  /// </summary>
  /// <param name="enu">The layer type.</param>
  /// <returns></returns>
  public static ConfigurationType MapTo(this FrameLayerType enu)
  {
    // Mirrors the filter in GetAllowed. INVALID and any value without a case fall to NONE.
    switch (enu)
    {
      case FrameLayerType.Frame:
        return ConfigurationType.Wood;
      case FrameLayerType.Nailer:
        return ConfigurationType.WoodNailer;
      case FrameLayerType.Siding:
        return ConfigurationType.Siding;
      case FrameLayerType.VerticalSiding:
        return ConfigurationType.VerticalSiding;
      case FrameLayerType.WoodLog:
        return ConfigurationType.WoodLog;
      case FrameLayerType.Batting:
        return ConfigurationType.Batting;
      case FrameLayerType.SecondaryFrame:
      case FrameLayerType.Paneling:
        return ConfigurationType.SecondaryFrame;
      default:
        return ConfigurationType.NONE;
    }
  }
}
