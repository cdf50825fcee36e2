/*
 * Enables the diagonal offset inputs. The values are the item, the configuration and a flag; the
 * flag is returned only when the item may take a diagonal setting, and false otherwise.
 */
using System;
using System.Globalization;
using System.Text;
using System.Windows.Data;

namespace ZenveFen.Revit.FramingExtensions4D.Classes.Joins.CustomFramingJoins.View.UserControls
{
    public class IsDiagonalSettingOffsetsEnabledConverter : System.Windows.Markup.MarkupExtension, IMultiValueConverter
    {
        public object Convert(object[] values, Type targetType, object parameter, CultureInfo culture)
        {
            try
            {
                var enabledConverter = new IsDiagonalSettingEnabledConverter();
                // The whole array is passed on, and the enabled converter reads only its first two
                // entries.
                var shouldBeEnabled = (bool)enabledConverter.Convert(values, targetType, parameter, culture);
                if (shouldBeEnabled)
                    return (bool)values[2];
            }
            catch
            {
                return false;
            }

            return false;
        }

        public object[] ConvertBack(object value, Type[] targetTypes, object parameter, CultureInfo culture)
        {
            throw new NotSupportedException("IsDiagonalSettingEnabledConverter is a OneWay converter.");
        }

        public override object ProvideValue(IServiceProvider serviceProvider)
        {
            return this;
        }
    }
}
