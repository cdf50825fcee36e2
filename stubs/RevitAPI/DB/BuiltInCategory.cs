// Stand-in for Autodesk.Revit.DB.BuiltInCategory (RevitAPI.dll), with Revit's numbers.
namespace Autodesk.Revit.DB
{
    public enum BuiltInCategory
    {
        INVALID = -1,
        OST_GenericModel = -2000151,
    }
}
