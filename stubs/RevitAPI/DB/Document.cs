// Stand-in for Autodesk.Revit.DB.Document (Revit API): holds its elements in memory by id.
using System.Collections.Generic;
using System.Linq;

namespace Autodesk.Revit.DB
{
    public class Document
    {
        private readonly Dictionary<int, Element> _elements = new Dictionary<int, Element>();
        private int _nextId = 100000;

        public Document() : this("Project1") { }

        public Document(string title)
        {
            Title = title;
            Create = new Autodesk.Revit.Creation.Document(this);
        }

        public string Title { get; set; }

        public string PathName { get; set; } = string.Empty;

        public bool IsFamilyDocument { get; set; }

        public View ActiveView { get; set; }

        public Autodesk.Revit.Creation.Document Create { get; }

        /// <summary>The transaction that is open, if any.</summary>
        public Transaction OpenTransaction { get; internal set; }

        public bool IsModifiable => OpenTransaction != null;

        public IEnumerable<Element> Elements => _elements.Values;

        /// <summary>Stand-in: adds an element to the document and gives it a new id.</summary>
        public ElementId AddElement(Element element)
        {
            element.Id = new ElementId(_nextId++);
            element.Document = this;
            _elements[element.Id.IntegerValue] = element;
            OpenTransaction?.RecordAdded(element);
            return element.Id;
        }

        public Element GetElement(ElementId id)
        {
            if (id == null) return null;
            _elements.TryGetValue(id.IntegerValue, out var element);
            return element;
        }

        public Element GetElement(string uniqueId) => _elements.Values.FirstOrDefault(e => e.UniqueId == uniqueId);

        public ICollection<ElementId> Delete(ElementId elementId)
        {
            var deleted = new List<ElementId>();
            if (elementId != null && _elements.TryGetValue(elementId.IntegerValue, out var element))
            {
                _elements.Remove(elementId.IntegerValue);
                OpenTransaction?.RecordDeleted(element);
                deleted.Add(elementId);
            }
            return deleted;
        }

        public ICollection<ElementId> Delete(ICollection<ElementId> elementIds) =>
            elementIds.ToList().SelectMany(Delete).ToList();

        internal void Restore(Element element) => _elements[element.Id.IntegerValue] = element;

        internal void Remove(Element element) => _elements.Remove(element.Id.IntegerValue);
    }
}
