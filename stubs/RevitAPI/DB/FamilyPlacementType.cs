// Stand-in for Autodesk.Revit.DB.FamilyPlacementType (Revit API); values as Revit's.
namespace Autodesk.Revit.DB
{
    public enum FamilyPlacementType
    {
        OneLevelBased = 0,
        OneLevelBasedHosted = 1,
        TwoLevelsBased = 2,
        ViewBased = 3,
        WorkPlaneBased = 4,
        CurveBased = 5,
        CurveBasedDetail = 6,
        CurveDrivenStructural = 7,
        Adaptive = 8,
        Invalid = 9,
    }
}
