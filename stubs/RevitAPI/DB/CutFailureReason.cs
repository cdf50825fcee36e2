// Stand-in for Autodesk.Revit.DB.CutFailureReason (Revit API): why one element can't cut another.
namespace Autodesk.Revit.DB
{
    public enum CutFailureReason
    {
        None = 0,
        CutAlreadyExists = 1,
        CutNotAllowed = 2,
        CutWouldBeCircular = 3,
    }
}
