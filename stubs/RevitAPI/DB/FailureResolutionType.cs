// Stand-in for Autodesk.Revit.DB.FailureResolutionType (Revit API): a way to resolve a failure.
namespace Autodesk.Revit.DB
{
    public enum FailureResolutionType
    {
        Default
    }
}
