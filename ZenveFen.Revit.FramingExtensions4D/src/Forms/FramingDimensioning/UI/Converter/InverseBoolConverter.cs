/*
 * Negates a bound boolean in both directions, so a two-way binding round-trips. For example, true
 * shows as false and writes back as true.
 */
namespace ZenveFen.Revit.FramingExtensions4D.Forms.FramingDimensioning.UI.Converter
{
    using System;
    using System.Globalization;
    using System.Windows.Data;

    public class InverseBoolConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return !(bool) value;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // Same negation as Convert. A null or non-bool value throws in either direction.
            return !(bool) value;
        }
    }
}
