// Stand-in for Autodesk.Revit.DB.Structure.StructuralType (Revit API): the structural use of a placed instance.
namespace Autodesk.Revit.DB.Structure
{
    public enum StructuralType
    {
        NonStructural = 0,
        Beam = 1,
        Brace = 2,
        Column = 3,
    }
}
