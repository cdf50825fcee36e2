// Stand-in for Autodesk.Revit.DB.Structure.TrussMemberType (Revit API): the part a member plays in a truss.
namespace Autodesk.Revit.DB.Structure
{
    public enum TrussMemberType
    {
        Web = 0,
        TopChord = 1,
        BottomChord = 2,
    }
}
