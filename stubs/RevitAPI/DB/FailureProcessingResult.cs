// Stand-in for Autodesk.Revit.DB.FailureProcessingResult (Revit API): what a failures preprocessor
// tells the transaction to do.
namespace Autodesk.Revit.DB
{
    public enum FailureProcessingResult
    {
        Continue = 0,
        ProceedWithRollBack = 1,
        ProceedWithCommit = 2
    }
}
