// Stand-in for Autodesk.Revit.DB.StorageType (Revit API): how a parameter stores its value, with Revit's numbers.
namespace Autodesk.Revit.DB
{
    public enum StorageType
    {
        None = 0,
        Integer = 1,
        Double = 2,
        String = 3,
        ElementId = 4
    }
}
