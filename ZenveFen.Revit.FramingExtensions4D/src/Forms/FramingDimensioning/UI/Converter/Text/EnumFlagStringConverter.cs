/*
 * Turns a flags enum into text for one-way WPF bindings by listing every nonzero member whose bits
 * are all set in the value.
 */
using System;
using System.Globalization;
using System.Linq;
using System.Windows.Data;

namespace ZenveFen.Revit.FramingExtensions4D.Forms.FramingDimensioning.UI.Converter.Text
{
    /// <summary>
    /// Shows an enum value made of flags as the names of its flags, joined by ", ".
    /// </summary>
    public class EnumFlagStringConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // Non-enum values are shown as their own string, and null stays null.
            if (!(value is Enum flags))
                return value?.ToString();
            var bits = System.Convert.ToInt64(flags);
            // Zero members are skipped because they match any value. Combined members are listed
            // too, so with A=1, B=2 and AB=3, the value 3 shows "A, B, AB".
            var names = Enum.GetValues(flags.GetType()).Cast<Enum>()
                .Where(flag => System.Convert.ToInt64(flag) != 0 && (bits & System.Convert.ToInt64(flag)) == System.Convert.ToInt64(flag))
                .Select(flag => flag.ToString())
                .ToList();
            // When nothing matched, as for 0, the enum's own ToString is used.
            return names.Any() ? string.Join(", ", names) : flags.ToString();
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotSupportedException();
        }
    }
}
