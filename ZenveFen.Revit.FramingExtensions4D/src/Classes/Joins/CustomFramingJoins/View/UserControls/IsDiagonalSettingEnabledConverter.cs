/*
 * Decides whether an item may take a diagonal setting. The result is true only when the item's
 * Spacing is above zero and the item sits strictly between the first and last entries of the
 * configuration's item list.
 */
using System;
using System.Globalization;
using System.Windows.Data;
using ZenveFen.Revit.FramingExtensions4D.Classes.Joins.CustomFramingJoins.Model;

namespace ZenveFen.Revit.FramingExtensions4D.Classes.Joins.CustomFramingJoins.View.UserControls
{
    public class IsDiagonalSettingEnabledConverter : System.Windows.Markup.MarkupExtension, IMultiValueConverter
    {
        public object Convert(object[] values, Type targetType, object parameter, CultureInfo culture)
        {
            try
            {
                var thisITem = values[0] as CustomJoinItemWithType;
                var config = values[1] as CustomConnectionBaseBase;

                if (thisITem != null && config != null)
                {
                    var greaterThanZero = thisITem.JoinItemDefinition.Spacing > 0;
                    if (greaterThanZero)
                    {
                        var index = -1;
                        // The item is located with ==. If it is not in the list, the result is
                        // false.
                        for (int i = 0; i < config.Items.Count; i++)
                        {
                            var item = config.Items[i];
                            if (item == thisITem)
                            {
                                index = i;
                                break;
                            }
                        }

                        if (index != -1)
                        {
                            bool firstItem = index == 0,
                                 lastItem = index == config.Items.Count - 1;
                            // With three items, only index 1 qualifies. With one or two items,
                            // every position is first or last, so the result is always false.
                            if (!firstItem && !lastItem)
                                return true;
                        }
                    }
                }
            }
            catch
            {

            }
            // Null or wrongly typed inputs, and any exception, also end here with false.
            return false;
        }

        public object[] ConvertBack(object value, Type[] targetTypes, object parameter, CultureInfo culture)
        {
            throw new NotSupportedException("IsDiagonalSettingEnabledConverter is a OneWay converter.");
        }

        /// <summary>
        /// Returning itself lets XAML use the converter inline as a markup extension, with no
        /// resource entry.
        /// </summary>
        public override object ProvideValue(IServiceProvider serviceProvider)
        {
            return this;
        }
    }
}
