/*
 * WPF converters that decide whether Smart Details view elements are shown or collapsed, from the
 * global Smart Details tool type, an SDRule's axis location and connection settings, or a category
 * name. Each class is also a MarkupExtension whose ProvideValue returns the instance itself, so
 * XAML can create it inline as a converter. The multi-value converters swallow any exception and
 * fall back to a fixed default visibility. Their ConvertBack throws, so only one-way bindings can
 * use them.
 */
using System;
using System.Globalization;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Markup;
using ZenveFen.Revit.FramingExtensions4D.Forms.SmartDetails.Model;
using ZenveFen.Revit.FramingExtensions4D.Forms.SmartDetails.Model.Configurations;
using ZenveFen.Revit.FramingExtensions4D.Forms.SmartDetails.VM.Rules;
using ZenveFen.Revit.FramingExtensions4D.Forms.SmartDetails.WorkShop;
using Autodesk.Revit.DB;

namespace ZenveFen.Revit.FramingExtensions4D.Forms.SmartDetails.View
{
    /// <summary>
    /// Visibility depends only on SmartDetailsGlobalSettings.SmartDetailsToolType; the bound value
    /// is ignored, so the result refreshes only when the binding itself re-evaluates.
    /// </summary>
    public class VisibleIfIsMepDetails : MarkupExtension, IValueConverter
    {
        #region IValueConverter Members

        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            if(SmartDetailsToolTypeExtensions.IsMepHanges(SmartDetailsGlobalSettings.SmartDetailsToolType))
                return Visibility.Visible;

            return Visibility.Collapsed;
        }

        /// <summary>
        /// Maps Visible back to true and every other Visibility value to false.
        /// </summary>
        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            var val = (Visibility)value;
            if((Visibility.Visible == val) == true)
            {
                return true;
            }
            return false;
        }

        #endregion

        public override object ProvideValue(IServiceProvider serviceProvider)
        {
            return this;
        }
    }

    public class VisibleIfLButtOnSideFaces : MarkupExtension, IMultiValueConverter
    {
        public override object ProvideValue(IServiceProvider serviceProvider)
        {
            return this;
        }
        /// <summary>
        /// values[0] is expected to be an SDRule; a null array, a missing member or a failure
        /// inside the checks all end in the catch and give Collapsed.
        /// </summary>
        public object Convert(object[] values, Type targetType, object parameter, CultureInfo culture)
        {
            try
            {
                if (values.Length >= 1)
                {
                    var value = values[0] as SDRule;
                    if (value != null && value.IsSideRule())
                    {
                        // All three conditions must hold: a double-sided location on the X axis, a
                        // left-right-full location, and a connection direction for which
                        // IsLButtConnection is true.
                        if (LocationEnumUtils.IsDoubleSidedLocation(value.XAxis.Location)
                            && LocationEnumUtils.IsLeftRightFull(value.XAxis.Location)
                            && value.ConnTypeSettings.ConnectionDirection.IsLButtConnection())
                        {
                            return Visibility.Visible;
                        }
                    }
                }
            }
            catch
            {
            }
            return Visibility.Collapsed;
        }
        public object[] ConvertBack(object value, Type[] targetTypes, object parameter, CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }

    public class VisibleIfStrFramingAnNotLOrTConnections : MarkupExtension, IMultiValueConverter
    {
        public override object ProvideValue(IServiceProvider serviceProvider)
        {
            return this;
        }
        /// <summary>
        /// Expects values[0] as an SDRule and values[1] as a category name; a null name throws on
        /// ToString and is caught, giving Collapsed.
        /// </summary>
        public object Convert(object[] values, Type targetType, object parameter, CultureInfo culture)
        {
            try
            {
                if (values != null
                    && values.Length >= 2)
                {
                    BuiltInCategory cat = SmartDetailSupportedCategories.GetBuiltInCategoryFromName(values[1].ToString());
                    if (cat == BuiltInCategory.OST_StructuralFraming)
                    {
                        var value = values[0] as SDRule;
                        // With the null-conditional, missing ConnTypeSettings gives null, and null
                        // == false is false, so the element stays collapsed unless IsLtJoins is
                        // explicitly false.
                        if (value != null
                            && value.ConnTypeSettings?.ConnectionType.IsLtJoins() == false)
                        {
                            return Visibility.Visible;
                        }

                    }
                }
            }
            catch
            {
            }
            return Visibility.Collapsed;
        }
        public object[] ConvertBack(object value, Type[] targetTypes, object parameter, CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }

    public class VisibleIfNotFabricationPart : MarkupExtension, IMultiValueConverter
    {
        public override object ProvideValue(IServiceProvider serviceProvider)
        {
            return this;
        }
        /// <summary>
        /// Unlike the other converters, this one defaults to Visible, so an unparsable or null
        /// category, or any exception, leaves the element shown.
        /// </summary>
        public object Convert(object[] values, Type targetType, object parameter, CultureInfo culture)
        {
            try
            {
                if (values != null

                    && values.Length > 0)
                {
                    // values[0] is read as a category name; only a category for which
                    // IfFabricationParts returns true collapses the element.
                    if (SmartDetailSupportedCategories.IfFabricationParts(
                        SmartDetailSupportedCategories.GetBuiltInCategoryFromName(values[0].ToString()))
                            == true)
                    {
                        return Visibility.Collapsed;
                    }
                }
            }
            catch
            {
            }
            return Visibility.Visible;
        }
        public object[] ConvertBack(object value, Type[] targetTypes, object parameter, CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }
}
