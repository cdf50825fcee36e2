// Stand-in for Autodesk.Revit.DB.ElementReferenceType (Revit API); values as Revit's.
namespace Autodesk.Revit.DB
{
    public enum ElementReferenceType
    {
        REFERENCE_TYPE_NONE = 0,
        REFERENCE_TYPE_LINEAR = 1,
        REFERENCE_TYPE_SURFACE = 2,
        REFERENCE_TYPE_FOREIGN = 3,
        REFERENCE_TYPE_INSTANCE = 4,
        REFERENCE_TYPE_CUT_EDGE = 5,
        REFERENCE_TYPE_MESH = 6,
        REFERENCE_TYPE_SUBELEMENT = 7,
    }
}
