// Stand-in for Autodesk.Revit.UI.Result (Revit API): how an external command or application ended.
namespace Autodesk.Revit.UI
{
    public enum Result
    {
        Failed = -1,
        Succeeded = 0,
        Cancelled = 1,
    }
}
