/*
 * Decides whether the connection-direction control is enabled, using the bound location and
 * connection type. Any endpoint location enables it; otherwise a horizontal connection disables it
 * and any other type enables it.
 */
using ZenveFen.Revit.FramingExtensions4D.Forms.SmartDetails.WorkShop;
using System;
using System.Globalization;
using System.Linq;
using System.Windows;
using System.Windows.Data;

namespace ZenveFen.Revit.FramingExtensions4D.Forms.SmartDetails.Converters
{
    public class IsEnabledConnectionDirectionConverter : IMultiValueConverter
    {
        public object Convert(object[] values, Type targetType, object parameter, CultureInfo culture)
        {

            // Returns false while any binding source is still unset, before the casts below can
            // fail.
            if (values.Any(v => v == DependencyProperty.UnsetValue))
                return false;

            var currentdirection = (ConnectionDirection)values[0];
            var location = (Location)values[1];
            var connectionType = (ConnectionType)values[2];

            if (location == Location.End || location == Location.Start || location == Location.StartAndEnd)
                return true;

            // For example, Location.Top with ConnectionType.Horizontal reaches this check and
            // gives false.
            if (connectionType == ConnectionType.Horizontal)
                return false;

            return true;
        }

        public object[] ConvertBack(object value, Type[] targetTypes, object parameter, CultureInfo culture)
        {
            throw new NotSupportedException();
        }


    }
}
