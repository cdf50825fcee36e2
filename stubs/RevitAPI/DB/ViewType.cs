// Stand-in for Autodesk.Revit.DB.ViewType (Revit API); values as Revit's.
namespace Autodesk.Revit.DB
{
    public enum ViewType
    {
        FloorPlan = 1,
        Elevation = 3,
        ThreeD = 4,
        Schedule = 5,
        DrawingSheet = 6,
        DraftingView = 10,
        Legend = 11,
        Section = 117,
        Detail = 118,
    }
}
