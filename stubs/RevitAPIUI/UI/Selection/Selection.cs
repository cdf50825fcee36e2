// Stand-in for Autodesk.Revit.UI.Selection.Selection (Revit API): the ids of the elements the user selected,
// and what the user picks when asked. The picks belong to the document, so that every UIDocument of one
// document picks what the host set for it.
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using Autodesk.Revit.DB;

namespace Autodesk.Revit.UI.Selection
{
    public class Selection
    {
        private static readonly ConditionalWeakTable<Document, Queue<Reference>> PicksOfDocuments = new ConditionalWeakTable<Document, Queue<Reference>>();

        private List<ElementId> _elementIds = new List<ElementId>();
        private readonly Queue<Reference> _picks;
        private readonly Document _document;

        /// <summary>A selection with picks of its own, for a UI document without a document.</summary>
        public Selection() : this(null) { }

        /// <summary>Stand-in: a selection in the document, picking what the host set for it.</summary>
        public Selection(Document document)
        {
            _document = document;
            _picks = document == null ? new Queue<Reference>() : PicksOfDocuments.GetOrCreateValue(document);
        }

        public ICollection<ElementId> GetElementIds() => new List<ElementId>(_elementIds);

        public void SetElementIds(ICollection<ElementId> elementIds)
        {
            _elementIds = new List<ElementId>(elementIds);
        }

        /// <summary>Stand-in: the host sets what the user will pick next, in turn.</summary>
        public void AddPick(Reference reference)
        {
            _picks.Enqueue(reference);
        }

        public Reference PickObject(ObjectType objectType) => PickObject(objectType, string.Empty);

        /// <summary>
        /// The next pick the host set; when there is none the user ends the pick, and Revit throws
        /// OperationCanceledException.
        /// </summary>
        public Reference PickObject(ObjectType objectType, string statusPrompt)
        {
            if (_picks.Count == 0)
                throw new Autodesk.Revit.Exceptions.OperationCanceledException("The user cancelled the pick.");
            return _picks.Dequeue();
        }

        /// <summary>The next pick the host set that the filter allows, as the user can pick no other.</summary>
        public Reference PickObject(ObjectType objectType, ISelectionFilter selectionFilter) => PickObject(objectType, selectionFilter, string.Empty);

        /// <summary>The next pick the host set that the filter allows, with the prompt shown to the user.</summary>
        public Reference PickObject(ObjectType objectType, ISelectionFilter selectionFilter, string statusPrompt)
        {
            while (_picks.Count > 0 && selectionFilter != null && !(_document?.GetElement(_picks.Peek().ElementId) is Element element && selectionFilter.AllowElement(element))) _picks.Dequeue();
            return PickObject(objectType, statusPrompt);
        }

        /// <summary>As PickObjects with no prompt.</summary>
        public IList<Reference> PickObjects(ObjectType objectType, ISelectionFilter selectionFilter, string statusPrompt) => PickObjects(objectType, selectionFilter);

        /// <summary>
        /// All picks the host set that the filter allows; when there are none the user ends the pick,
        /// and Revit throws OperationCanceledException.
        /// </summary>
        public IList<Reference> PickObjects(ObjectType objectType, ISelectionFilter selectionFilter)
        {
            var picked = new List<Reference>();
            while (_picks.Count > 0)
            {
                Reference reference = _picks.Dequeue();
                Element element = _document?.GetElement(reference.ElementId);
                if (selectionFilter == null || (element != null && selectionFilter.AllowElement(element)))
                    picked.Add(reference);
            }
            if (picked.Count == 0)
                throw new Autodesk.Revit.Exceptions.OperationCanceledException("The user cancelled the pick.");
            return picked;
        }

        /// <summary>The elements of all picks the host set that the filter allows, as a rectangle would catch them.</summary>
        public IList<Element> PickElementsByRectangle(ISelectionFilter selectionFilter)
        {
            var elements = new List<Element>();
            foreach (Reference reference in PickObjects(ObjectType.Element, selectionFilter))
            {
                Element element = _document?.GetElement(reference.ElementId);
                if (element != null) elements.Add(element);
            }
            return elements;
        }
    }
}
