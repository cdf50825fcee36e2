// Stand-in for Autodesk.Revit.DB.JoinType (Revit API): how the location curves of joined walls
// meet at an end.
namespace Autodesk.Revit.DB
{
    public enum JoinType
    {
        Abut = 0,
        Miter = 1,
        SquareOff = 2,
    }
}
