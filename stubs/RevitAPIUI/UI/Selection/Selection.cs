// Stand-in for Autodesk.Revit.UI.Selection.Selection (Revit API): the ids of the elements the user selected,
// and what the user picks when asked. Both belong to the document, so every UIDocument of one document
// shares them, as in Revit.
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using Autodesk.Revit.DB;

namespace Autodesk.Revit.UI.Selection
{
    public class Selection
    {
        private class State
        {
            public List<ElementId> ElementIds = new List<ElementId>();
            public Queue<Reference> Picks = new Queue<Reference>();
        }

        private static readonly ConditionalWeakTable<Document, State> States = new ConditionalWeakTable<Document, State>();

        private readonly State _state;

        /// <summary>A selection of its own, for a UI document without a document.</summary>
        public Selection() : this(null) { }

        /// <summary>Stand-in: the selection of the document.</summary>
        public Selection(Document document)
        {
            _state = document == null ? new State() : States.GetOrCreateValue(document);
        }

        public ICollection<ElementId> GetElementIds() => new List<ElementId>(_state.ElementIds);

        public void SetElementIds(ICollection<ElementId> elementIds)
        {
            _state.ElementIds = new List<ElementId>(elementIds);
        }

        /// <summary>Stand-in: the host sets what the user will pick next, in turn.</summary>
        public void AddPick(Reference reference)
        {
            _state.Picks.Enqueue(reference);
        }

        public Reference PickObject(ObjectType objectType) => PickObject(objectType, string.Empty);

        /// <summary>
        /// The next pick the host set; when there is none the user ends the pick, and Revit throws
        /// OperationCanceledException.
        /// </summary>
        public Reference PickObject(ObjectType objectType, string statusPrompt)
        {
            if (_state.Picks.Count == 0)
                throw new Autodesk.Revit.Exceptions.OperationCanceledException("The user cancelled the pick.");
            return _state.Picks.Dequeue();
        }
    }
}
