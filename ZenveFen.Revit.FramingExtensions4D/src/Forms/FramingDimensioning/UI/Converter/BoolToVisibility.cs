/*
 * Converts a bound boolean to a WPF Visibility. True always gives Visible, and false gives a
 * configurable value.
 */
namespace ZenveFen.Revit.FramingExtensions4D.Forms.FramingDimensioning.UI.Converter
{
    using System;
    using System.Globalization;
    using System.Windows;
    using System.Windows.Data;

    public class BoolToVisibility : IValueConverter
    {
        public BoolToVisibility()
        {
            // Defaults false to Collapsed, so a hidden element takes up no layout space unless a
            // binding sets another value.
            FalseVisibility = Visibility.Collapsed;
        }

        /// <summary>
        /// Can be set in XAML, for example to Hidden, so that false keeps the element's space.
        /// </summary>
        public Visibility FalseVisibility { get; set; }

        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // A null or non-bool value makes the cast throw, not fall back to FalseVisibility.
            return (bool) value ? Visibility.Visible : FalseVisibility;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }
}
