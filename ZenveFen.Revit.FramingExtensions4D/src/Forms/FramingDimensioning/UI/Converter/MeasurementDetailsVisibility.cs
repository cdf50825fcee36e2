/*
 * Decides whether a measurement field applies to a detail's view type. The view type is the bound
 * value, and the field name, "vertical", "horizontal" or "length", is the converter parameter.
 * Only Diagonal includes "length". The result is a bool, not a Visibility.
 */
namespace ZenveFen.Revit.FramingExtensions4D.Forms.FramingDimensioning.UI.Converter
{
    using System;
    using System.Collections.Generic;
    using System.Globalization;
    using System.Windows.Data;
    using ZenveFen.Revit.FramingDimensioning.BusinessLogic.Model.Rule.Enumerations;

    public class MeasurementDetailsVisibility : IValueConverter
    {
        private const string vertical = "vertical";

        private const string horizontal = "horizontal";

        private const string length = "length";

        /// <summary>
        /// Maps each of the four view types to the field names it shows. A view type missing from
        /// the map makes Convert throw.
        /// </summary>
        private IDictionary<ElementViewType, HashSet<string>> _visibilityMap;

        public MeasurementDetailsVisibility()
        {
            // One set instance is shared by Horizontal, Vertical and Section.
            var simpleSet = new HashSet<string>() {vertical, horizontal};

            var diagonalSet = new HashSet<string>() {vertical, horizontal, length};
            _visibilityMap = new Dictionary<ElementViewType, HashSet<string>>()
            {
                {ElementViewType.Horizontal, simpleSet}, {ElementViewType.Vertical, simpleSet},
                {ElementViewType.Section, simpleSet}
                , {ElementViewType.Diagonal, diagonalSet},
            };
        }

        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // Example: Diagonal with "length" gives true, and Horizontal with "length" gives
            // false. The HashSet match is case-sensitive, and a null parameter throws.
            return _visibilityMap[(ElementViewType) value].Contains(parameter.ToString());
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }
}
