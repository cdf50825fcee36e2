/*
 * Turns a PositionBy value into a pack URI string for the matching PNG under the Girders view
 * image resources, for one-way WPF bindings. ProvideValue returns the instance itself, so XAML can
 * use the converter inline without declaring it as a resource.
 */
using ZenveFen.Revit.FramingExtensions4D.Classes.Roof.Girders.Enums;
using System;
using System.Globalization;
using System.Windows.Data;
using System.Windows.Markup;

namespace ZenveFen.Revit.FramingExtensions4D.Classes.Roof.Girders.Converters;

public class PositionByEnumToImage : MarkupExtension, IValueConverter
{
    public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
    {
        if (value is null)
        {
            return null;
        }

        PositionBy pos = PositionBy.VerticalDistanceFromTopRidge;

        // Parsing value.ToString() accepts both a PositionBy value and its name string; a numeric
        // string of an undefined member also parses but reaches the default branch and yields an
        // empty string.
        if (Enum.TryParse(value.ToString(), out pos))
        {
            string baseString = "pack://application:,,,/ZenveFen.Revit.FramingExtensions4D;component/Classes/Roof/Girders/Views/Resources/Images/";
            switch (pos)
            {
                case PositionBy.VerticalDistanceFromTopRidge:
                    return baseString + "VerticalDistanceFromTopRidge.png";
                case PositionBy.HorizontalDistanceFromTopRidge:
                    return baseString + "HorizontalDistanceFromTopRidge.png";
                case PositionBy.VerticalDistanceFromLevel:
                    return baseString + "VerticalDistanceFromLevel.png";
                case PositionBy.HorizontalDistanceFromElement:
                    return baseString + "HorizontalDistanceFromElement.png";
                default:
                    break;
            }
        }
        return "";
    }

    public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
    {
        // An image path cannot be mapped back to a position, so a two-way binding would throw
        // here.
        throw new NotSupportedException();
    }

    public override object ProvideValue(IServiceProvider serviceProvider)
    {
        return this;
    }
}
