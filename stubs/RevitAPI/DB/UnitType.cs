// Stand-in for Autodesk.Revit.DB.UnitType (Revit API): the kind of unit of a value, with Revit's numbers.
namespace Autodesk.Revit.DB
{
    public enum UnitType
    {
        UT_Undefined = -2
    }
}
