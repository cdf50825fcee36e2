/*
 * Multi-value converter that yields true only when the boolean in values[0] is set and values[1],
 * read as text, parses to ViewSectionRotation.None.
 */
using System;
using System.Globalization;
using System.Windows.Data;
using System.Windows.Markup;
using ZenveFen.Revit.FramingExtensions4D.Classes.WorkShop.ViewManagement.Rotate;
namespace ZenveFen.Revit.FramingExtensions4D.Forms.SmartAssemblies.Converters {
  public class EnableViewItemRotate90Settings : MarkupExtension, IMultiValueConverter {
    public object Convert(object[] values, Type targetType, object parameter, CultureInfo culture) {
      try {
        var value=(bool) values[0];
        if (value && Enum.TryParse(values[1].ToString(), out ViewSectionRotation applySubViewInProjectSection)) {
          var returnValue = applySubViewInProjectSection == ViewSectionRotation.None;
          return returnValue;
        }
        // A false flag and an unparsable rotation both give false.
        return false;
      } catch {
      }

      // Reached only when reading the inputs throws, for example when values[0] is not a boolean;
      // the fallback is true.
      return true;
    }

    public object[] ConvertBack(object value, Type[] targetTypes, object parameter, CultureInfo culture) {
      throw new NotSupportedException("BooleanAndConverter is a OneWay converter.");
    }

    public override object ProvideValue(IServiceProvider serviceProvider) {
      return this;
    }
  }
}
