// Stand-in for Autodesk.Revit.DB.UnitUtils (Revit API): converts between display units and Revit's
// internal units (feet for lengths, radians for angles).
using System;

namespace Autodesk.Revit.DB
{
    public static class UnitUtils
    {
        public static double ConvertToInternalUnits(double value, DisplayUnitType displayUnit) => value / FeetIn(displayUnit);

        public static double ConvertFromInternalUnits(double value, DisplayUnitType displayUnit) => value * FeetIn(displayUnit);

        /// <summary>How many of the unit make one internal unit (a foot, a radian).</summary>
        private static double FeetIn(DisplayUnitType displayUnit)
        {
            switch (displayUnit)
            {
                case DisplayUnitType.DUT_METERS: return 0.3048;
                case DisplayUnitType.DUT_CENTIMETERS: return 30.48;
                case DisplayUnitType.DUT_MILLIMETERS: return 304.8;
                case DisplayUnitType.DUT_DECIMAL_FEET:
                case DisplayUnitType.DUT_FEET_FRACTIONAL_INCHES: return 1;
                case DisplayUnitType.DUT_FRACTIONAL_INCHES:
                case DisplayUnitType.DUT_DECIMAL_INCHES: return 12;
                case DisplayUnitType.DUT_DECIMAL_DEGREES: return 180 / Math.PI;
                default: throw new Autodesk.Revit.Exceptions.ArgumentException("The display unit is not a unit the stand-in converts.");
            }
        }
    }
}
