using Autodesk.Revit.DB;

namespace ZenveFen.Revit.FramingExtensions4D.Classes.Assembly
{
    /// <summary>
    /// Lets an assembly transaction commit over the warnings that making an assembly raises;
    /// errors are left to Revit.
    /// </summary>
    public class AssemblyFailuresPreprocessor : IFailuresPreprocessor
    {
        public FailureProcessingResult PreprocessFailures(FailuresAccessor failuresAccessor)
        {
            failuresAccessor.DeleteAllWarnings();
            return FailureProcessingResult.Continue;
        }
    }
}
