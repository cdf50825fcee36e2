// Stand-in for Autodesk.Revit.DB.WallFunction (Revit API): what a wall type is for.
namespace Autodesk.Revit.DB
{
    public enum WallFunction
    {
        Interior = 0,
        Exterior = 1,
        Foundation = 2,
        Retaining = 3,
        Soffit = 4,
        CoreShaft = 5
    }
}
