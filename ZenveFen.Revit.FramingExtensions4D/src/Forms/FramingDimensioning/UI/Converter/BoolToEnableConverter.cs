/*
 * Value converters that a WPF binding uses to pass a boolean through unchanged. The cast checks
 * that the value is a bool.
 */
namespace ZenveFen.Revit.FramingExtensions4D.Forms.FramingDimensioning.UI.Converter
{
    using System;
    using System.Globalization;
    using System.Windows.Data;

    public class BoolToEnableConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // The result is the same boolean. A null or non-bool value makes the unboxing cast
            // throw.
            return (bool) value;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }
}
