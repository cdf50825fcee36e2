// Stand-in for Autodesk.Revit.UI.Selection.ObjectType (Revit API): what the user is asked to pick.
namespace Autodesk.Revit.UI.Selection
{
    public enum ObjectType
    {
        Element = 1,
        Face = 4,
    }
}
