/*
 * Decides whether a measurement rule's grouping control is enabled, as a multi-binding converter
 * that reads a details wrapper and a rule wrapper in that order. It returns false only when the
 * view is Top, the measurement is diagonal and the rule's group id is not 1; every other
 * combination gives true.
 */
using System;
using System.Globalization;
using System.Windows.Data;
using ZenveFen.Revit.FramingDimensioning.BusinessLogic.Model.Rule;
using ZenveFen.Revit.FramingDimensioning.BusinessLogic.Model.Rule.Enumerations;
using ZenveFen.Revit.FramingExtensions4D.Forms.FramingDimensioning.UI.ModelWrappers;
using ZenveFen.Revit.FramingExtensions4D.Forms.FramingDimensioning.UI.ModelWrappers.Enumerators;

namespace ZenveFen.Revit.FramingExtensions4D.Forms.FramingDimensioning.UI.Converter.Enabled
{
  public class CanBeGroupedConverter : IMultiValueConverter
  {
    public object Convert(object[] values, Type targetType, object parameter, CultureInfo culture)
    {
      var details = (MeasurementDetailsWrapper)values[0];

      var measurementRule = (MeasureRuleWrapper)values[1];

      // Example: a Top-view diagonal measurement with group id 2 gives false, while the same
      // measurement with group id 1 gives true.
      return !(details.ViewType == ElementViewType.Top && details.MeasurementType == MeasurementType.Diagonal

          && measurementRule.GroupId != 1);
    }

    public object[] ConvertBack(object value, Type[] targetTypes, object parameter, CultureInfo culture)
    {
      throw new NotImplementedException();
    }
  }
}
