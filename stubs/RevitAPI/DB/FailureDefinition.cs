// Stand-in for Autodesk.Revit.DB.FailureDefinition (Revit API): a kind of failure that an add-in
// defines, with its severity and description; each id can be defined once in the session.
using System.Collections.Generic;

namespace Autodesk.Revit.DB
{
    public class FailureDefinition
    {
        private static readonly Dictionary<FailureDefinitionId, FailureDefinition> _defined = new Dictionary<FailureDefinitionId, FailureDefinition>();

        private FailureDefinition(FailureDefinitionId id, FailureSeverity severity, string messageString)
        {
            Id = id;
            Severity = severity;
            MessageString = messageString;
        }

        /// <summary>Stand-in: the id, severity and description of the failure.</summary>
        internal FailureDefinitionId Id { get; }

        internal FailureSeverity Severity { get; }

        internal string MessageString { get; }

        public static FailureDefinition CreateFailureDefinition(FailureDefinitionId id, FailureSeverity severity, string messageString)
        {
            if (_defined.ContainsKey(id))
                throw new Autodesk.Revit.Exceptions.ArgumentException("The failure is defined already.");
            var definition = new FailureDefinition(id, severity, messageString);
            _defined.Add(id, definition);
            return definition;
        }

        /// <summary>Stand-in: the definition of the id; null when none was made.</summary>
        internal static FailureDefinition Find(FailureDefinitionId id) =>
            _defined.TryGetValue(id, out var definition) ? definition : null;
    }
}
