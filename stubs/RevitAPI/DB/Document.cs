// Stand-in for Autodesk.Revit.DB.Document (RevitAPI.dll): holds its elements in memory, with ids and unique ids.
using System;
using System.Collections.Generic;
using System.Linq;

namespace Autodesk.Revit.DB
{
    public class Document
    {
        private readonly Dictionary<int, Element> _elements = new Dictionary<int, Element>();
        private int _nextId = 1;

        public Document()
        {
            Create = new Creation.Document(this);
        }

        public Creation.Document Create { get; }

        public Element GetElement(ElementId id) =>
            id != null && _elements.TryGetValue(id.IntegerValue, out var element) ? element : null;

        public Element GetElement(string uniqueId) => _elements.Values.FirstOrDefault(e => e.UniqueId == uniqueId);

        public Element GetElement(Reference reference) => reference == null ? null : GetElement(reference.ElementId);

        /// <summary>
        /// The stand-in keeps every value up to date as it is set, so there is nothing left to regenerate.
        /// </summary>
        public void Regenerate()
        {
        }

        /// <summary>
        /// The first type of the group that the document holds, or an invalid id when it holds none.
        /// </summary>
        public ElementId GetDefaultElementTypeId(ElementTypeGroup defaultTypeId)
        {
            var type = defaultTypeId == ElementTypeGroup.TextNoteType ? typeof(TextNoteType) : typeof(DimensionType);
            return _elements.Values.FirstOrDefault(type.IsInstanceOfType)?.Id ?? ElementId.InvalidElementId;
        }

        internal IEnumerable<Element> Elements => _elements.Values;

        internal void AddElement(Element element)
        {
            element.Id = new ElementId(_nextId++);
            element.UniqueId = Guid.NewGuid().ToString();
            _elements[element.Id.IntegerValue] = element;
        }
    }
}
