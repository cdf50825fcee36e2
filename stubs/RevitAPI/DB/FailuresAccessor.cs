// Stand-in for Autodesk.Revit.DB.FailuresAccessor (Revit API): the failures that a transaction
// posted, as a failures preprocessor sees them.
using System.Collections.Generic;
using System.Linq;

namespace Autodesk.Revit.DB
{
    public class FailuresAccessor
    {
        private readonly string _transactionName;
        private readonly List<FailureMessageAccessor> _messages;

        /// <summary>Stand-in: the host hands the failures of the named transaction.</summary>
        public FailuresAccessor(string transactionName, IEnumerable<FailureMessageAccessor> messages)
        {
            _transactionName = transactionName;
            _messages = messages.ToList();
        }

        public IList<FailureMessageAccessor> GetFailureMessages() => _messages.ToList();

        public string GetTransactionName() => _transactionName;

        /// <summary>Takes the warnings away, so that the transaction ends without showing them.</summary>
        public void DeleteAllWarnings() => _messages.RemoveAll(m => m.GetSeverity() == FailureSeverity.Warning);

        public void DeleteWarning(FailureMessageAccessor failure)
        {
            if (failure.GetSeverity() == FailureSeverity.Warning) _messages.Remove(failure);
        }

        /// <summary>A transaction that posted failures can be rolled back.</summary>
        public bool CanRollBackPendingTransaction() => true;

        private FailureHandlingOptions _options = new FailureHandlingOptions();

        public FailureHandlingOptions GetFailureHandlingOptions() => _options;

        public void SetFailureHandlingOptions(FailureHandlingOptions options) => _options = options;

        public IList<FailureResolutionType> GetAttemptedResolutionTypes(FailureMessageAccessor failure) =>
            failure.AttemptedResolutionTypes.ToList();
    }
}
