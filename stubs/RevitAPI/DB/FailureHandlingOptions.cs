// Stand-in for Autodesk.Revit.DB.FailureHandlingOptions (Revit API): how a transaction handles
// the failures it posts (its preprocessor, and whether they are cleared after a roll back).
namespace Autodesk.Revit.DB
{
    public class FailureHandlingOptions
    {
        public IFailuresPreprocessor FailuresPreprocessor { get; private set; }

        public bool ClearAfterRollback { get; private set; }

        public FailureHandlingOptions SetFailuresPreprocessor(IFailuresPreprocessor preprocessor)
        {
            FailuresPreprocessor = preprocessor;
            return this;
        }

        public FailureHandlingOptions SetClearAfterRollback(bool clearAfterRollback)
        {
            ClearAfterRollback = clearAfterRollback;
            return this;
        }
    }
}
