// Stand-in for Autodesk.Revit.DB.IFailuresProcessor (Revit API): handles the failures of a document when
// no failures preprocessor settled them.
namespace Autodesk.Revit.DB
{
    public interface IFailuresProcessor
    {
        void Dismiss(Document document);

        FailureProcessingResult ProcessFailures(FailuresAccessor data);
    }
}
