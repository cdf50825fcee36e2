/*
 * Builds the localized caption for a detail location. When the configuration's element category is
 * listed in the global swap settings, start and end names are swapped with top and bottom names.
 */
using System;
using System.Globalization;
using System.Windows.Data;
using Ac.Mui;
using ZenveFen.Revit.FramingExtensions4D.Forms.SmartDetails.Model;
using ZenveFen.Revit.FramingExtensions4D.Forms.SmartDetails.VM.Tabs;
using ZenveFen.Revit.FramingExtensions4D.Forms.SmartDetails.WorkShop;

namespace ZenveFen.Revit.FramingExtensions4D.Forms.SmartDetails.Converters
{
    public class LocationNameConverter : IMultiValueConverter
    {
        public object Convert(object[] values, Type targetType, object parameter, CultureInfo culture)
        {
            // A missing or unset location shows no caption.
            if (!(values[0] is Location))
                return null;

            var currentLocation = (Location)values[0];
            // The resource key drops "And" from the enum name, so StartAndEnd looks up
            // "globalCaptionStartEnd".
            var currentCaption = Localization.GetString("globalCaption" + currentLocation.ToString().Replace("And", ""));

            var configuration = values[1] as SmartDetailsConfiguration;
            var swapsCategories = SmartDetailsGlobalSettings.GetSwapEndTopCategoryNamesHash();

            // A missing configuration, or a category outside the swap set, keeps the unswapped
            // caption.
            if (configuration == null || !swapsCategories.Contains(configuration.ElementCategory))
            {
                return currentCaption;
            }

            // The mapping is symmetric: Start and Bottom, End and Top, and StartAndEnd and
            // TopAndBottom swap with each other, and any other location keeps its own caption. For
            // example, Top for a swapped category becomes End and reads "globalCaptionEnd".
            var swapLocation = currentLocation;
            if (currentLocation == Location.Start)
            {
                swapLocation = Location.Bottom;
            }
            else if (currentLocation == Location.End)
            {
                swapLocation = Location.Top;
            }
            else if (currentLocation == Location.StartAndEnd)
            {
                swapLocation = Location.TopAndBottom;
            }
            else if (currentLocation == Location.Top)
            {
                swapLocation = Location.End;
            }
            else if (currentLocation == Location.Bottom)
            {
                swapLocation = Location.Start;
            }
            else if (currentLocation == Location.TopAndBottom)
            {
                swapLocation = Location.StartAndEnd;
            }

            currentCaption = Localization.GetString("globalCaption" + swapLocation.ToString().Replace("And", ""));
            return currentCaption;
        }

        /// <summary>
        /// Only one-way display is supported, so converting back throws.
        /// </summary>
        public object[] ConvertBack(object value, Type[] targetTypes, object parameter, CultureInfo culture)
        {
            throw new System.NotSupportedException();
        }
    }
}
