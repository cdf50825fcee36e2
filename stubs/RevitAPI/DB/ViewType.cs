// Stand-in for Autodesk.Revit.DB.ViewType (Revit API); values as Revit's.
namespace Autodesk.Revit.DB
{
    public enum ViewType
    {
        FloorPlan = 1,
        ThreeD = 4,
        Schedule = 5,
        DrawingSheet = 6,
    }
}
