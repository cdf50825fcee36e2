// Stand-in for Autodesk.Revit.DB.ViewportRotation (Revit API): how a view is turned on its sheet.
namespace Autodesk.Revit.DB
{
    public enum ViewportRotation
    {
        None = 0,
        Clockwise = 1,
        Counterclockwise = 2
    }
}
