/*
 * Answers whether a measurement-side control for one direction applies to a measurement. The
 * converter parameter names the direction as "horizontal" or "vertical". Each measurement type
 * maps to the direction names it accepts. A diagonal measurement is first treated as vertical in
 * the Left view and as horizontal in the Front view.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Windows.Data;
using ZenveFen.Revit.FramingDimensioning.BusinessLogic.Model.Rule.Enumerations;
using ZenveFen.Revit.FramingExtensions4D.Forms.FramingDimensioning.UI.ModelWrappers;
using ZenveFen.Revit.FramingExtensions4D.Forms.FramingDimensioning.UI.ModelWrappers.Enumerators;

namespace ZenveFen.Revit.FramingExtensions4D.Forms.FramingDimensioning.UI.Converter
{
  public class MeasurementSideVisibility : IValueConverter
  {

    /// <summary>
    /// Diagonal keeps an empty set, so a diagonal in any view other than Left or Front gives false
    /// for every parameter.
    /// </summary>
    private IDictionary<MeasurementType, HashSet<string> > _measurmentMap;

    public MeasurementSideVisibility()
    {

      _measurmentMap = new Dictionary<MeasurementType, HashSet<string>> {
        {MeasurementType.Horizontal, new HashSet<string> {"horizontal" } },
        {MeasurementType.Vertical,  new HashSet<string> {"vertical" } },
        {MeasurementType.Diagonal, new HashSet<string> {} }
      };

    }

    /// <inheritdoc />
    public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
    {

      var measurementDetails = (MeasurementDetailsWrapper)value;

      var measurementType = measurementDetails.MeasurementType;

      if (measurementType == MeasurementType.Diagonal)
      {

        switch (measurementDetails.ViewType)
        {
          case ElementViewType.Left:
            measurementType = MeasurementType.Vertical;
            break;
          case ElementViewType.Front:
            measurementType = MeasurementType.Horizontal;
            break;
        }

      }


      // Example: a diagonal in the Front view with parameter "horizontal" becomes Horizontal and
      // returns true. Matching is case-sensitive, and a null parameter throws on ToString.
      return _measurmentMap[measurementType].Contains(parameter.ToString());
    }

    /// <inheritdoc />
    public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
    {
      throw new NotImplementedException();
    }

  }
}
