// Stand-in for Autodesk.Revit.DB.WallKind (Revit API): the kind of wall a wall type makes.
namespace Autodesk.Revit.DB
{
    public enum WallKind
    {
        Unknown = -1,
        Basic = 0,
        Curtain = 1,
        Stacked = 2
    }
}
