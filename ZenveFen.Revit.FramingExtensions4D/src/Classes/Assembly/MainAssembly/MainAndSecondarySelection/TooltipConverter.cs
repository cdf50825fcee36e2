/*
 * Passes bound tooltip values through unchanged for one-way binding only; ConvertBack throws
 * NotSupportedException. Because ProvideValue returns this instance, XAML can use the converter
 * inline as a markup extension without declaring it as a resource.
 */
using System;
using System.Globalization;
using System.Windows.Data;
using System.Windows.Markup;

namespace ZenveFen.Revit.FramingExtensions4D.Classes.Assembly.MainAssembly.MainAndSecondarySelection
{
    internal class TooltipConverter : MarkupExtension, IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return value;
        }
        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotSupportedException();
        }

        public override object ProvideValue(IServiceProvider serviceProvider)
        {
            return this;
        }
    }
}
