// Stand-in for Autodesk.Revit.DB.SetComparisonResult (Revit API): how two curves or sets meet.
namespace Autodesk.Revit.DB
{
    public enum SetComparisonResult
    {
        Disjoint = 4,
        Overlap = 8,
        Subset = 16,
        Superset = 32,
        Equal = 64
    }
}
