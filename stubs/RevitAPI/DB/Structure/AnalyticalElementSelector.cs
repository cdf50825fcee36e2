// Stand-in for Autodesk.Revit.DB.Structure.AnalyticalElementSelector (Revit API): which part of an analytical model an offset moves.
namespace Autodesk.Revit.DB.Structure
{
    public enum AnalyticalElementSelector
    {
        StartOrBase = 0,
        EndOrTop = 1,
        Whole = 2,
    }
}
