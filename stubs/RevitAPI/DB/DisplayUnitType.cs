// Stand-in for Autodesk.Revit.DB.DisplayUnitType (Revit API): the unit a value is shown in, with Revit's numbers.
namespace Autodesk.Revit.DB
{
    public enum DisplayUnitType
    {
        DUT_UNDEFINED = -2
    }
}
