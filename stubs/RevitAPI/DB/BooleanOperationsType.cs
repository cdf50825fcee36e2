// Stand-in for Autodesk.Revit.DB.BooleanOperationsType (Revit API): the kind of boolean operation on two solids.
namespace Autodesk.Revit.DB
{
    public enum BooleanOperationsType
    {
        Union = 0,
        Difference = 1,
        Intersect = 2
    }
}
