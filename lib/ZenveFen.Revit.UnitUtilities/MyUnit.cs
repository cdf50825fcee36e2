using Autodesk.Revit.DB;

namespace ZenveFen.Revit.UnitUtilities
{
    /// <summary>
    /// Converts values between the units the user works in and Revit's internal feet.
    /// </summary>
    public static class MyUnit
    {
        private const string Imperial = "Imperial";
        private const string Metric = "Metric";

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
        /// "Imperial" or "Metric", as the document shows its units.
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
        /// A metric length in millimetres, the unit the tools give their metric defaults in, in feet.
        /// </summary>
        public static double MetersToFeet(double value)
        {
            return UnitUtils.ConvertToInternalUnits(value, DisplayUnitType.DUT_MILLIMETERS);
        }
    }
}
