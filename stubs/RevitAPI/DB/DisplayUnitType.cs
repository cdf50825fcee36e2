// Stand-in for Autodesk.Revit.DB.DisplayUnitType (Revit API): the unit a value is shown in.
namespace Autodesk.Revit.DB
{
    public enum DisplayUnitType
    {
        DUT_UNDEFINED = -2,
        DUT_METERS = 0,
        DUT_CENTIMETERS = 1,
        DUT_MILLIMETERS = 2,
        DUT_DECIMAL_FEET = 3,
        DUT_FEET_FRACTIONAL_INCHES = 4,
        DUT_FRACTIONAL_INCHES = 5,
        DUT_DECIMAL_INCHES = 6,
        DUT_DECIMAL_DEGREES = 16
    }
}
