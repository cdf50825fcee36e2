using Autodesk.Revit.DB;

namespace ZenveFen.Revit.Extentions.Utilities
{
    /// <summary>
    /// Sets how a transaction handles the failures that it posts.
    /// </summary>
    public static class FailureHandlingUtilities
    {
        /// <summary>The transaction's failures go through the preprocessor when it commits.</summary>
        public static void SetFailureHandling(ref Transaction transaction, IFailuresPreprocessor preprocessor)
        {
            transaction.SetFailureHandlingOptions(transaction.GetFailureHandlingOptions().SetFailuresPreprocessor(preprocessor));
        }
    }
}
