// Stand-in for Autodesk.Revit.DB.FailureMessageAccessor (Revit API): one failure that a
// transaction posted.
using System.Collections.Generic;
using System.Linq;

namespace Autodesk.Revit.DB
{
    public class FailureMessageAccessor
    {
        private readonly FailureDefinitionId _id;

        /// <summary>
        /// Stand-in: the host posts a failure of the given kind, with the resolutions that were
        /// tried on it so far.
        /// </summary>
        public FailureMessageAccessor(FailureDefinitionId id, IEnumerable<FailureResolutionType> attemptedResolutionTypes = null)
        {
            _id = id;
            AttemptedResolutionTypes = (attemptedResolutionTypes ?? Enumerable.Empty<FailureResolutionType>()).ToList();
        }

        public FailureDefinitionId GetFailureDefinitionId() => _id;

        /// <summary>Stand-in: a warning unless the host posts the failure as graver.</summary>
        public FailureSeverity Severity { get; set; } = FailureSeverity.Warning;

        public FailureSeverity GetSeverity() => Severity;

        internal List<FailureResolutionType> AttemptedResolutionTypes { get; }
    }
}
