namespace ZenveFen.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.Config;
using Mark;

public static class ConfigurationTypeUtils
{
  /// <summary>
  ///   Determines whether the specified ct is siding.
  /// </summary>
  /// <param name="ct">The ct.</param>
  /// <returns>
  ///   <c>true</c> if the specified ct is siding; otherwise, <c>false</c>.
  /// </returns>
  public static bool IsSidingConfiguration(this ConfigurationType ct)
  {
    // Both horizontal siding (Siding) and VerticalSiding count as siding.
    return IsHorizontalSidingConfiguration(ct) || ct == ConfigurationType.VerticalSiding;
  }

  /// <summary>
  ///   Determines whether the specified ct is siding.
  /// </summary>
  /// <param name="ct">The ct.</param>
  /// <returns>
  ///   <c>true</c> if the specified ct is siding; otherwise, <c>false</c>.
  /// </returns>
  public static bool IsHorizontalSidingConfiguration(this ConfigurationType ct)
  {
    return ct == ConfigurationType.Siding;
  }

  /// <summary>
  ///   Determines whether the specified configuration type is wood frame or secondary framing.
  /// </summary>
  /// <param name="configurationType">Type of the configuration.</param>
  /// <returns>
  ///   <c>true</c> if the specified configuration type is frame or secondary; otherwise, <c>false</c>.
  /// </returns>
  internal static bool IsFrameOrSecondary(ConfigurationType configurationType)
  {
    return configurationType == ConfigurationType.Wood || configurationType == ConfigurationType.SecondaryFrame;
  }

  public static bool IsOpeningSillHeaderExtensionsAllowed(ConfigurationType ct)
  {
    // Nailers accept sill and header extensions as well, which sets this apart from
    // IsFrameOrSecondary.
    return ct == ConfigurationType.Wood || ct == ConfigurationType.SecondaryFrame || ct == ConfigurationType.WoodNailer;
  }

  /// <summary>
  ///   Determines whether the specified ct is vertical siding.
  /// </summary>
  /// <param name="ct">The ct.</param>
  /// <returns>
  ///   <c>true</c> if the specified ct is vertical siding; otherwise, <c>false</c>.
  /// </returns>
  public static bool IsVerticalSiding(ConfigurationType ct)
  {
    return ct == ConfigurationType.VerticalSiding;
  }

  public static bool IsMainFrame(this ConfigurationType ct)
  {
    return ct == ConfigurationType.Wood;
  }

  /// <summary>
  /// True only for siding configurations whose stud type is a horizontal nogging or a single
  /// vertical nogging.
  /// </summary>
  public static bool IsSidingNoggings(ConfigurationType ct
                                    , StudType studsType)
  {
    return IsSidingConfiguration(ct) && 
           ( StudTypeUtilities.IsHorizontalNogging(studsType) ||
             StudTypeUtilities.IsVerticalNoggingSingle(studsType) );
  }
}
