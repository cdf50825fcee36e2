using System;
using System.Globalization;
using System.Text.RegularExpressions;
using Autodesk.Revit.DB;

namespace ZenveFen.Revit.UnitUtilities
{
    /// <summary>
    /// Converts values between the units the user works in and Revit's internal feet.
    /// </summary>
    public static class MyUnit
    {
        // The names that the tools compare the unit system with ("metric", "imperial").
        private const string Imperial = "imperial";
        private const string Metric = "metric";

        /// <summary>
        /// A value in the unit the document shows for the unit type, in Revit's internal units.
        /// </summary>
        public static double CovertToAPI(double value, Document document, UnitType unitType)
        {
            return CovertToAPI(value, document.GetUnits().GetFormatOptions(unitType).DisplayUnits);
        }

        /// <summary>
        /// A value in the display unit, in Revit's internal units.
        /// </summary>
        public static double CovertToAPI(double value, DisplayUnitType displayUnit)
        {
            return UnitUtils.ConvertToInternalUnits(value, displayUnit);
        }

        /// <summary>
        /// "imperial" or "metric", as the document shows its units.
        /// </summary>
        public static string GetUnitSystem(Document document)
        {
            return document.DisplayUnitSystem == DisplayUnit.IMPERIAL ? Imperial : Metric;
        }

        /// <summary>
        /// A length the user gave in millimetres (metric) or inches (imperial), in feet.
        /// </summary>
        public static double UserUnitsToFeet(double value, string unitSystem)
        {
            return unitSystem == Imperial
                ? UnitUtils.ConvertToInternalUnits(value, DisplayUnitType.DUT_DECIMAL_INCHES)
                : UnitUtils.ConvertToInternalUnits(value, DisplayUnitType.DUT_MILLIMETERS);
        }

        /// <summary>
        /// A length in feet, in the user's millimetres (metric) or inches (imperial).
        /// </summary>
        public static double FeetToUserUnits(double value, string unitSystem)
        {
            return unitSystem == Imperial
                ? UnitUtils.ConvertFromInternalUnits(value, DisplayUnitType.DUT_DECIMAL_INCHES)
                : UnitUtils.ConvertFromInternalUnits(value, DisplayUnitType.DUT_MILLIMETERS);
        }

        /// <summary>
        /// A metric length, given in millimetres as the tools' metric defaults are, in feet:
        /// MetersToFeet(250) is 250 mm.
        /// </summary>
        public static double MetersToFeet(double value)
        {
            return UnitUtils.ConvertToInternalUnits(value, DisplayUnitType.DUT_MILLIMETERS);
        }

        /// <summary>
        /// A value in Revit's internal units, in the unit the document shows for the unit type.
        /// </summary>
        public static double CovertFromAPI(Document document, UnitType unitType, double value)
        {
            return CovertFromAPI(document.GetUnits().GetFormatOptions(unitType).DisplayUnits, value);
        }

        /// <summary>
        /// A value in Revit's internal units, in the display unit.
        /// </summary>
        public static double CovertFromAPI(DisplayUnitType displayUnit, double value)
        {
            return UnitUtils.ConvertFromInternalUnits(value, displayUnit);
        }

        /// <summary>
        /// A value in Revit's internal units, in the display unit, rounded to hundredths (to
        /// thousandths with longValue or onEndUseMiliapiStyle); roundValue or roundingOnOff false,
        /// or justConvert, leave it unrounded. The bools given by position are roundValue, then longValue.
        /// </summary>
        public static double ConvertFromApiWithRounding(this double value, DisplayUnitType displayUnit, UnitType unitType, Document document,
            bool roundValue = true, bool longValue = false, bool justConvert = false, bool onEndUseMiliapiStyle = false, bool roundingOnOff = true)
        {
            var converted = CovertFromAPI(displayUnit, value);
            if (justConvert || !roundingOnOff || !roundValue)
                return converted;
            return Math.Round(converted, onEndUseMiliapiStyle || longValue ? 3 : 2);
        }

        /// <summary>
        /// A value in Revit's internal units, in the display unit, rounded to the decimals given
        /// (to thousandths unless given).
        /// </summary>
        public static double ConvertFromApiWithRoundingSpecified(this double value, DisplayUnitType displayUnit, UnitType unitType, Document document,
            int decimals = 3)
        {
            return Math.Round(CovertFromAPI(displayUnit, value), decimals);
        }

        /// <summary>
        /// A value in Revit's internal units as the document shows it: feet and inches with
        /// fractions of an inch (to 1/256) where the document's unit is fractional, else the
        /// number in the document's unit (rounded to the decimals when round is set).
        /// </summary>
        public static string CovertFromAPI_Fractional(Document document, UnitType unitType, double value, bool round = false, int decimals = 2)
        {
            var displayUnit = document.GetUnits().GetFormatOptions(unitType).DisplayUnits;
            if (displayUnit == DisplayUnitType.DUT_FEET_FRACTIONAL_INCHES || displayUnit == DisplayUnitType.DUT_FRACTIONAL_INCHES)
            {
                var sign = value < 0 ? "-" : "";
                var sixteenths = (long)Math.Round(Math.Abs(value) * 12 * 256);
                var feet = displayUnit == DisplayUnitType.DUT_FEET_FRACTIONAL_INCHES ? sixteenths / (12 * 256) : 0;
                sixteenths -= feet * 12 * 256;
                var inches = sixteenths / 256;
                long numerator = sixteenths % 256, denominator = 256;
                while (numerator != 0 && numerator % 2 == 0) { numerator /= 2; denominator /= 2; }
                var inchText = numerator == 0 ? inches.ToString(CultureInfo.InvariantCulture)
                    : (inches == 0 ? "" : inches + " ") + numerator + "/" + denominator;
                return sign + (feet != 0 ? feet + "' " : "") + inchText + "\"";
            }
            var converted = CovertFromAPI(displayUnit, value);
            return Convert.ToString(round ? Math.Round(converted, decimals) : converted, CultureInfo.CurrentCulture);
        }

        /// <summary>
        /// A value in Revit's internal units as the document shows it (see CovertFromAPI_Fractional),
        /// rounded to the decimals given (2 when none) when round is set.
        /// </summary>
        public static string ConvertFromApiToVisibleStringValue(double value, Document document, UnitType unitType, bool round, int? decimals)
        {
            return CovertFromAPI_Fractional(document, unitType, value, round, decimals ?? 2);
        }

        /// <summary>
        /// Whether the text is a length in feet and inches or with a fraction (5' 3 1/2", 3/4).
        /// </summary>
        public static bool IsFractionalValue(string text)
        {
            return !string.IsNullOrWhiteSpace(text) && (text.Contains("/") || text.Contains("'") || text.Contains("\""));
        }

        /// <summary>
        /// A length in feet and inches with fractions (5' 3 1/2", 3 1/2", 3/4: inches unless
        /// marked as feet) in Revit's internal feet.
        /// </summary>
        public static double ConvertFractionalStringToApi(string text)
        {
            var match = Regex.Match(text.Trim(), @"^(?<sign>-)?\s*(?:(?<feet>\d+(?:\.\d+)?)\s*'\s*-?\s*)?(?:(?<inches>\d+(?:\.\d+)?)(?=\s|""|$|\s*\d+/)\s*)?(?:(?<num>\d+)\s*/\s*(?<den>\d+))?\s*""?$");
            if (!match.Success)
                throw new FormatException("Not a length in feet and inches: " + text);
            double Number(string group) => match.Groups[group].Success ? double.Parse(match.Groups[group].Value, CultureInfo.InvariantCulture) : 0;
            var inches = Number("feet") * 12 + Number("inches") + (match.Groups["num"].Success ? Number("num") / Number("den") : 0);
            return (match.Groups["sign"].Success ? -1 : 1) * inches / 12;
        }

        public static double InchesToFeet(double value)
        {
            return UnitUtils.ConvertToInternalUnits(value, DisplayUnitType.DUT_DECIMAL_INCHES);
        }

        /// <summary>
        /// An angle in degrees as radians (90 gives about 1.5708).
        /// </summary>
        public static double DegreesToRadians(this double degrees)
        {
            return degrees * System.Math.PI / 180;
        }
    }
}
