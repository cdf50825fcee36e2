// Stand-in for Autodesk.Revit.DB.FamilyPlacementType (Revit API); values as Revit's.
namespace Autodesk.Revit.DB
{
    public enum FamilyPlacementType
    {
        OneLevelBased = 0,
        WorkPlaneBased = 4,
        CurveBased = 5,
        CurveDrivenStructural = 7,
    }
}
