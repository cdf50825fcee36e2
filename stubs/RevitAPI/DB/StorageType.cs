// Stand-in for Autodesk.Revit.DB.StorageType (Revit API): how a parameter holds its value.
namespace Autodesk.Revit.DB
{
    public enum StorageType
    {
        None = 0,
        Integer = 1,
        Double = 2,
        String = 3,
        ElementId = 4,
    }
}
