/*
 * Produces the display text for a selected measure side, as a multi-binding converter that takes
 * the side, the measurement type, the view type and a rule wrapper in that order. Two lookup
 * tables hold the wording for each side: one uses bottom/top terms and the other left/right terms,
 * and each entry is queried with a point-based flag. Vertical measurements read the bottom/top
 * table and horizontal ones the left/right table. A diagonal in the Left view reuses the vertical
 * path, and any other case falls back to a generic flag-to-string converter.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Text;
using System.Windows.Data;
using ZenveFen.Common.ValueProviders.Implementations;
using ZenveFen.Common.ValueProviders.Interfaces;
using ZenveFen.Revit.FramingDimensioning.BusinessLogic.Model.Rule.Enumerations;
using ZenveFen.Revit.FramingExtensions4D.Forms.FramingDimensioning.UI.ModelWrappers;
using ZenveFen.Revit.FramingExtensions4D.Forms.FramingDimensioning.UI.ModelWrappers.Enumerators;
using ZenveFen.Revit.FramingDimensioning.BusinessLogic.Model.Enumerations;

namespace ZenveFen.Revit.FramingExtensions4D.Forms.FramingDimensioning.UI.Converter.Text
{
  public class EnumLengthMeasureConverter : IMultiValueConverter
  {
    /// <summary>
    /// Keys include the combined Left | Right value, so a side holding both bits finds its own
    /// text. A side combination not listed here throws KeyNotFoundException in the lookup.
    /// </summary>
    private Dictionary<MeasureSide, IValueProvider<bool, string>> _horizontalConverter;
    private Dictionary<MeasureSide, IValueProvider<bool, string>> _verticalConverter;

    /// <summary>
    /// Diagonal has no entry, so the ContainsKey test in Convert sends it on to the view-based
    /// branch.
    /// </summary>
    private Dictionary<MeasurementType, Func<MeasureSide, bool, string>> _textConvertionMap;

    private readonly IValueConverter _enumFalgConverter;

    public EnumLengthMeasureConverter()
    {
      _enumFalgConverter = new EnumFlagStringConverter();
      Initialize();
    }

    /// <summary>
    /// This method is public and can be called again; each call replaces all three tables with new
    /// instances.
    /// </summary>
    public void Initialize()
    {

      // Entries built with two texts, such as the location entry, let the point-based flag choose
      // between them. Entries with one text show it either way.
      _horizontalConverter = new Dictionary<MeasureSide, IValueProvider<bool, string>>
      {
        { MeasureSide.Left, new QuickProviderByBool<string >("Bottom Edge")},
        { MeasureSide.Right, new QuickProviderByBool<string >("Top Edge") },
        { MeasureSide.LocationLine, new QuickProviderByBool<string > ("Location Point", "Location Line")},
        { MeasureSide.ReferenceLines, new QuickProviderByBool<string > ("Model Lines", "Model Lines")},
        { MeasureSide.Left | MeasureSide.Right, new QuickProviderByBool<string> ("Bottom and Top Edges")},
        { MeasureSide.SolidFaceSide, new QuickProviderByBool<string> ("Solid Face Edge")},
        { MeasureSide.OpenFaceSide, new QuickProviderByBool<string> ("Open Face Edge")},
        { MeasureSide.MostOutsideReferencePlanes, new QuickProviderByBool<string> ("Bottom and Top Ref. Planes")},
        { MeasureSide.CenterReferencePlanes, new QuickProviderByBool<string> ("Center Ref. Plane")}
      };

      _verticalConverter = new Dictionary<MeasureSide, IValueProvider<bool, string> >
      {
        { MeasureSide.Left, new QuickProviderByBool<string>("Left Edge")},
        { MeasureSide.Right, new QuickProviderByBool<string>("Right Edge") },
        { MeasureSide.LocationLine, new QuickProviderByBool<string>("Location Point", "Location Line")},
        { MeasureSide.ReferenceLines, new QuickProviderByBool<string>("Model Lines", "Model Lines")},
        { MeasureSide.Left | MeasureSide.Right, new QuickProviderByBool<string>("Left and Right Edges")},
        { MeasureSide.SolidFaceSide, new QuickProviderByBool<string>("Solid Face Edge")},
        { MeasureSide.OpenFaceSide, new QuickProviderByBool<string>("Open Face Edge")},
        { MeasureSide.MostOutsideReferencePlanes, new QuickProviderByBool<string>("Left and Right Ref. Planes")},
        { MeasureSide.CenterReferencePlanes, new QuickProviderByBool<string>("Center Ref. Planes")}
      };

      _textConvertionMap = new Dictionary<MeasurementType, Func<MeasureSide, bool, string>>
      {
        { MeasurementType.Vertical, HorizontalConvert },
        { MeasurementType.Horizontal, VerticalConvert },
      };

    }

    /// <inheritdoc />
    public object Convert(object[] values, Type targetType, object parameter, CultureInfo culture)
    {

      // Enum.TryParse also accepts comma-separated names and numeric strings. A value that does
      // not parse, such as an unresolved binding, shows as empty text.
      if (!Enum.TryParse(values[0].ToString(), out MeasureSide measurmentSideSelected))
        return "";


      var measurStructureType = (MeasurementType)values[1];

      var measurementViewType = (ElementViewType)values[2];

      var measureRule = ((MeasureRuleWrapper)values[3]).Model;

      // Columns are never treated as point-based here, whatever IsPointBased reports for them.
      var isColumn = measureRule.IsColumnCategory();

      var isPointBased = measureRule.IsPointBased && !isColumn;

      if (_textConvertionMap.ContainsKey(measurStructureType))
        return _textConvertionMap[measurStructureType](measurmentSideSelected, isPointBased);

      // This branch is only reached for a type with no table entry. Example: a diagonal in the
      // Left view uses the Vertical entry and its bottom/top wording. A diagonal in the Front, Top
      // or Bottom view goes on to the flag converter.
      if (measurStructureType == MeasurementType.Diagonal
          && measurementViewType == ElementViewType.Left)
        return _textConvertionMap[MeasurementType.Vertical](measurmentSideSelected, isPointBased);

      // The fallback passes the parsed side together with the original target type, parameter and
      // culture.
      return _enumFalgConverter.Convert(measurmentSideSelected, targetType, parameter, culture);

    }

    /// <inheritdoc />
    public object[] ConvertBack(object value, Type[] targetTypes, object parameter, CultureInfo culture)
    {
      throw new NotImplementedException();
    }

    private string HorizontalConvert(MeasureSide side, bool isPointBased)
    {
      return _horizontalConverter[side].Provide(isPointBased);
    }

    private string VerticalConvert(MeasureSide side, bool isPointBased)
    {
      return _verticalConverter[side].Provide(isPointBased);
    }
  }
}
