/*
 * Feeds a diagonal-setting check box. It passes the stored check state through, but forces it to
 * false and clears the item's diagonal brace group settings when the item may not take a diagonal
 * setting.
 */
using System;
using System.Globalization;
using System.Text;
using System.Windows.Data;
using ZenveFen.Revit.FramingExtensions4D.Classes.Joins.CustomFramingJoins.Model;
using ZenveFen.Revit.FramingExtensions4D.Classes.Joins.CustomFramingJoins.ViewModel;

namespace ZenveFen.Revit.FramingExtensions4D.Classes.Joins.CustomFramingJoins.View.UserControls
{
    public class IsDiagonalSettingCheckedConverter: System.Windows.Markup.MarkupExtension, IMultiValueConverter
    {
        public object Convert(object[] values, Type targetType, object parameter, CultureInfo culture)
        {
            try                 
            {
                var enabledConverter = new IsDiagonalSettingEnabledConverter();
                var IsDiagonalSetting = (bool)values[0];
                if (IsDiagonalSetting)
                {
                    // The item and configuration in values[1] and values[2] go to the enabled
                    // converter. Clearing happens only when the box is checked but the setting is
                    // no longer allowed.
                    bool enabled  = (bool) enabledConverter.Convert(new object[] {values[1], values[2]}, targetType, parameter, culture);
                    if (!enabled)
                    {

                        var thisITem = values[1] as CustomJoinItemWithType;
                        thisITem.JoinItemDefinition.ClearDiagonalBraceGrouopSettings();
                        return false;

                    }

                }
                return values[0];
            }
            catch
            {
                // Any failure, such as a first value that is not a bool, hands back the first
                // value unchanged.
                return values[0];
            }
        }

        public object[] ConvertBack(object value, Type[] targetTypes, object parameter, CultureInfo culture)
        {
            // Only the first source receives the edited state; the other two positions get null.
            return new object[] { value, null, null };
        }

        public override object ProvideValue(IServiceProvider serviceProvider)
        {
            return this;
        }
    }
}
