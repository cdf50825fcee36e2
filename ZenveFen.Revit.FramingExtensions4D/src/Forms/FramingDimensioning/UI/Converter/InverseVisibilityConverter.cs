/*
 * Flips a Visibility value for a binding. It accepts a Visibility or any value whose string form
 * parses as one, and passes other values through.
 */
namespace ZenveFen.Revit.FramingExtensions4D.Forms.FramingDimensioning.UI.Converter
{
    using System;
    using System.Globalization;
    using System.Windows;
    using System.Windows.Data;

    public class InverseVisibilityConverter : IValueConverter
    {
        public InverseVisibilityConverter()
        {
        }

        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // Parses the value's ToString() case-sensitively, so "Hidden" works but "hidden" does
            // not. A numeric string such as "5" parses to an undefined value, matches no case and
            // is returned unchanged.
            if (value != null && Enum.TryParse(value.ToString(), out Visibility result))
            {
                switch (result)
                {
                    case Visibility.Collapsed:
                        return Visibility.Visible;
                    case Visibility.Visible:
                        return Visibility.Collapsed;
                    // Hidden also maps to Visible, so the result cannot be inverted back to
                    // Hidden.
                    case Visibility.Hidden: return Visibility.Visible;
                }
            }

            // Null and unparsable values fall through here as they are.
            return value;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }
}
