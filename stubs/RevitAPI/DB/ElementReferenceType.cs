// Stand-in for Autodesk.Revit.DB.ElementReferenceType (Revit API); values as Revit's.
namespace Autodesk.Revit.DB
{
    public enum ElementReferenceType
    {
        REFERENCE_TYPE_NONE = 0,
        REFERENCE_TYPE_LINEAR = 1,
        REFERENCE_TYPE_SURFACE = 2,
    }
}
