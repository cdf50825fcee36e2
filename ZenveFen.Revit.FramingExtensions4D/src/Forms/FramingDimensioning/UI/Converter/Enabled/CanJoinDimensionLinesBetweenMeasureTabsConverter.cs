/*
 * Enables joining dimension lines across measure tabs except for the Top view. The converter is
 * also a markup extension, so XAML can create it inline. A null value gives true.
 */
using System;
using System.Globalization;
using System.Windows.Data;
using System.Windows.Markup;
using ZenveFen.Revit.FramingDimensioning.BusinessLogic.Model.Rule;
using ZenveFen.Revit.FramingDimensioning.BusinessLogic.Model.Rule.Enumerations;

namespace ZenveFen.Revit.FramingExtensions4D.Forms.FramingDimensioning.UI.Converter.Enabled
{
  /// <summary>
  ///   Disables joining dimension lines between measure tabs for the Top view.
  /// </summary>
  public class CanJoinDimensionLinesBetweenMeasureTabsConverter : MarkupExtension , IValueConverter
  {

    /// <inheritdoc />
    public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
    {

      // The direct cast throws InvalidCastException for a value of another type; the null check
      // below only covers a null binding source.
      var measureDetails = (MeasureDetails)value;
      if (measureDetails != null)
      {
        return measureDetails.ViewType != ElementViewType.Top;
      }

      return true;

    }

    /// <inheritdoc />
    public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
    {
      throw new NotImplementedException();
    }

    /// <summary>
    /// Returning the instance itself lets the converter be written inline in XAML without declaring
    /// it as a resource.
    /// </summary>
    public override object ProvideValue(IServiceProvider serviceProvider)
    {
      return this;
    }
  }
}
