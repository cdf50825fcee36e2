/*
 * Identity converter: it returns the bound value unchanged in both directions, including null,
 * with no type check.
 */
namespace ZenveFen.Revit.FramingExtensions4D.Forms.FramingDimensioning.UI.Converter
{
    using System;
    using System.Globalization;
    using System.Windows.Data;

    public class EmptyConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return value;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return value;
        }
    }
}
