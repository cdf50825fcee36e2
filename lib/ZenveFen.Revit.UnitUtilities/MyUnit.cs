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
        /// A value in Revit's internal units, in the display unit.
        /// </summary>
        public static double CovertFromAPI(DisplayUnitType displayUnit, double value)
        {
            return UnitUtils.ConvertFromInternalUnits(value, displayUnit);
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

        public static double InchesToFeet(double value)
        {
            return UnitUtils.ConvertToInternalUnits(value, DisplayUnitType.DUT_DECIMAL_INCHES);
        }
    }
}
