// Stand-in for Autodesk.Revit.DB.Structure.StructuralInstanceUsage (Revit API): how a structural member is used.
namespace Autodesk.Revit.DB.Structure
{
    public enum StructuralInstanceUsage
    {
        Undefined = -1,
        Automatic = 0,
        Column = 1,
        Girder = 2,
        HorizontalBracing = 3,
        Joist = 4,
        KickerBracing = 5,
        Other = 6,
        Purlin = 7,
        TrussChord = 8,
        TrussWeb = 9,
        Brace = 10,
        Wall = 11,
    }
}
