// Stand-in for Autodesk.Revit.DB.ViewType (Revit API); values as Revit's.
namespace Autodesk.Revit.DB
{
    public enum ViewType
    {
        Undefined = 0,
        FloorPlan = 1,
        EngineeringPlan = 115,
        AreaPlan = 116,
        CeilingPlan = 2,
        Elevation = 3,
        Section = 117,
        Detail = 118,
        ThreeD = 4,
        Schedule = 5,
        DrawingSheet = 6,
        DraftingView = 10,
    }
}
