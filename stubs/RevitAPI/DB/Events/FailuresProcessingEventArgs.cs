// Stand-in for Autodesk.Revit.DB.Events.FailuresProcessingEventArgs (Revit API): raised when a transaction
// that posted failures ends; the handler tells how to go on.
using System;

namespace Autodesk.Revit.DB.Events
{
    public class FailuresProcessingEventArgs : EventArgs
    {
        private readonly FailuresAccessor _failuresAccessor;

        internal FailuresProcessingEventArgs(FailuresAccessor failuresAccessor)
        {
            _failuresAccessor = failuresAccessor;
        }

        public FailuresAccessor GetFailuresAccessor() => _failuresAccessor;

        public FailureProcessingResult GetProcessingResult() => ProcessingResult;

        public void SetProcessingResult(FailureProcessingResult result) => ProcessingResult = result;

        internal FailureProcessingResult ProcessingResult { get; private set; } = FailureProcessingResult.Continue;
    }
}
