// Stand-in for Autodesk.Revit.DB.FailureSeverity (Revit API): how grave a posted failure is.
namespace Autodesk.Revit.DB
{
    public enum FailureSeverity
    {
        Warning = 1,
    }
}
