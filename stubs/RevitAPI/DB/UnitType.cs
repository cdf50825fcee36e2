// Stand-in for Autodesk.Revit.DB.UnitType (Revit API): the kind of a measured value.
namespace Autodesk.Revit.DB
{
    public enum UnitType
    {
        UT_Undefined = -2,
        UT_Length = 0,
        UT_Angle = 3
    }
}
