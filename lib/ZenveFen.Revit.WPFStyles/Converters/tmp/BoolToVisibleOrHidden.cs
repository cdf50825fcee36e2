using System;
using System.Globalization;
using System.Windows;
using System.Windows.Data;

namespace ZenveFen.Revit.WPFStyles.Converters.tmp
{
    /// <summary>
    /// Shows what is bound to true and hides (keeping its place) what is bound to false or to no
    /// value; back, Visible reads as true.
    /// </summary>
    public class BoolToVisibleOrHidden : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return value is bool visible && visible ? Visibility.Visible : Visibility.Hidden;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return value is Visibility visibility && visibility == Visibility.Visible;
        }
    }
}
