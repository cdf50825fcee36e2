using System;
using System.Globalization;
using System.Windows.Data;

namespace ZenveFen.Revit.WPFStyles.Controls
{
    /// <summary>
    /// The width for a control from the actual width it is bound to, less the converter parameter
    /// (a number) when one is given.
    /// </summary>
    public class ActualWidthCalculate : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            if (!(value is double width))
            {
                return Binding.DoNothing;
            }
            var less = parameter == null ? 0 : System.Convert.ToDouble(parameter, CultureInfo.InvariantCulture);
            return Math.Max(0, width - less);
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return Binding.DoNothing;
        }
    }
}
