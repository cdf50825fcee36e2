// Stand-in for Autodesk.Revit.DB.ExtensibleStorage.AccessLevel (Revit API).
namespace Autodesk.Revit.DB.ExtensibleStorage
{
    public enum AccessLevel
    {
        Public = 1,
    }
}
