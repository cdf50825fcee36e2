/*
 * Passes the bound value through unchanged in both directions and ignores the target type,
 * parameter and culture.
 */
using System;
using System.Globalization;
using System.Windows;
using System.Windows.Data;
using System.Windows.Interop;

namespace ZenveFen.Revit.FramingExtensions4D.Forms.SmartDetails.Converters
{
    public class IntersectioncategoryConverter : IValueConverter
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
