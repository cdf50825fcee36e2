/*
 * Provides extension methods that turn a NailingLineOffsetType into display text for the
 * configuration UI. GetCaption returns a localized caption by passing FramingLocalizationUtils a
 * resource key together with English caption text. GetPossition returns a short label: the number
 * the offset is shown under, or a dash. CncNailingConfigItem exposes both results as XML-ignored
 * properties, so renaming keys or labels changes the display but not the stored files.
 */
namespace ZenveFen.Revit.FramingExtensions4D.Classes.Parts.PartAnalysis.CncNailing;

using ZenveFen.Revit.FramingExtensions4D.Classes.Utils;

public static class NailingLineOffsetTypeUtils
{


  /// <summary>
  /// Every enum value named here has its own resource key. Any other value returns the literal
  /// "--No Translation--" without a localization lookup.
  /// </summary>
  public static string GetCaption(this NailingLineOffsetType offsetType)
  {
    switch (offsetType)
    {
      case NailingLineOffsetType.FromSideEdge_Nr1:
        // Each call passes a resource key and the English caption text for that key; the key
        // strings must match the resource entries exactly.
        return FramingLocalizationUtils.GetString("globalCaptionCncNailingFromSideEdge_Nr1", "NL Axis - Side Edge");
      case NailingLineOffsetType.FromParallelSplitEdge_Nr2:
        return FramingLocalizationUtils.GetString("globalCaptionCncFromParallelSplitEdge_Nr2", "NL Axis - Sheathing Split on Element Axis");
      case NailingLineOffsetType.FromSelf_Nr3:
        return FramingLocalizationUtils.GetString("globalCaptionCncFromSelf_Nr3", "NL Axis - Element Axis");
      case NailingLineOffsetType.FromSelfEnd_Nr4:
        return FramingLocalizationUtils.GetString("globalCaptionCncFromSelfEnd_Nr4", "NL End - Framing Element End");
      case NailingLineOffsetType.FromSelfEnd_Nr4Studs:
        return FramingLocalizationUtils.GetString("globalCaptionCncFromSelfEnd_Nr4Studs", "NL End - Stud Framing Element End");
      case NailingLineOffsetType.FromSplitingEdge_Nr5:
        return FramingLocalizationUtils.GetString("globalCaptionCncFromSplitingEdge_Nr5", "NL Horizontal End - Sheathing Split Line");
      case NailingLineOffsetType.FromSplitingEdgeVertical_Nr5:
        return FramingLocalizationUtils.GetString("globalCaptionCncFromSplitingEdgeVertical_Nr5", "NL Vertical End - Sheathing Split Line");
      case NailingLineOffsetType.MinimalFromSideEdge_Nr6:
        return FramingLocalizationUtils.GetString("globalCaptionCncMinimalFromSideEdge_Nr6", "Minimal NL offset from Side Edge");
      case NailingLineOffsetType.NailingSpacing:
        return FramingLocalizationUtils.GetString("globalCaptionCncNailingSpacing", "Nailing Spacing");
      case NailingLineOffsetType.NailingSpacingInterior:
        return FramingLocalizationUtils.GetString("globalCaptionCncNailingSpacingInterior", "Nailing Interior Spacing");
      case NailingLineOffsetType.NailingSpacingExterior:
        // The resource key ends in "Contour", not in the enum name, which matches the "Contour
        // Spacing" caption text; keep the key as it is if the enum value is renamed.
        return FramingLocalizationUtils.GetString("globalCaptionCncNailingSpacingContour", "Nailing Contour Spacing");
      case NailingLineOffsetType.NailingDeviceIndex:
        return FramingLocalizationUtils.GetString("globalCaptionCncNailingDeviceIndex", "Nailing Type/Device Index");
      case NailingLineOffsetType.NailToStuds:
        return FramingLocalizationUtils.GetString("globalCaptionNailToStuds", "Nail to Studs");
      case NailingLineOffsetType.VerticalCenterNailingbyWidth:
        return FramingLocalizationUtils.GetString("globalCaptionVerticalCenterNailingbyWidth", "Vertical Center Nailing by Width");
      case NailingLineOffsetType.HorizontalCenterNailingbyLength:
        return FramingLocalizationUtils.GetString("globalCaptionHorizontalCenterNailingbyLength", "Horizontal Center Nailing by Length");

      default:
        return "--No Translation--";
    }
  }

  /// <summary>
  /// Maps offset types to the digit labels "1"–"8". Some labels are shared: both end types give
  /// "4", and both split-line types give "5".
  /// </summary>
  public static string GetPossition(this NailingLineOffsetType offsetType)
  {
    switch (offsetType)
    {
      case NailingLineOffsetType.FromSideEdge_Nr1:
        return "1";
      case NailingLineOffsetType.FromParallelSplitEdge_Nr2:
        return "2";
      case NailingLineOffsetType.FromSelf_Nr3:
        return "3";
      case NailingLineOffsetType.FromSelfEnd_Nr4:
      // The case falls through, so the framing element end and the stud end show under the same
      // number 4.
      case NailingLineOffsetType.FromSelfEnd_Nr4Studs:
        return "4";
      case NailingLineOffsetType.FromSplitingEdge_Nr5:
      case NailingLineOffsetType.FromSplitingEdgeVertical_Nr5:
        return "5";
      case NailingLineOffsetType.MinimalFromSideEdge_Nr6:
        return "6";
      // The two center-nailing types have no number in their names but get labels 7 and 8.
      case NailingLineOffsetType.VerticalCenterNailingbyWidth:
        return "7";
      case NailingLineOffsetType.HorizontalCenterNailingbyLength:
        return "8";
      // The spacing types, the device index and NailToStuds end up here and show "-".
      default:
        return "-";
    }
  }
}
