// Stand-in for Autodesk.Revit.DB.Structure.StructuralInstanceUsage (Revit API): how a structural member is used.
namespace Autodesk.Revit.DB.Structure
{
    public enum StructuralInstanceUsage
    {
        Automatic = 0,
        Column = 1,
        Girder = 2,
        Joist = 4,
        TrussChord = 8,
        TrussWeb = 9,
    }
}
