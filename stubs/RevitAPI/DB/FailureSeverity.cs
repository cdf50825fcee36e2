// Stand-in for Autodesk.Revit.DB.FailureSeverity (Revit API): how grave a posted failure is.
namespace Autodesk.Revit.DB
{
    public enum FailureSeverity
    {
        None = 0,
        Warning = 1,
        Error = 2,
        DocumentCorruption = 3,
    }
}
