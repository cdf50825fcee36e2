// Stand-in for Autodesk.Revit.DB.IFailuresPreprocessor (Revit API): handles the failures that a
// transaction posts, before Revit shows them.
namespace Autodesk.Revit.DB
{
    public interface IFailuresPreprocessor
    {
        FailureProcessingResult PreprocessFailures(FailuresAccessor failuresAccessor);
    }
}
