// Stand-in for Autodesk.Revit.DB.ElementSet (Revit API): a set of elements, each held once.
using System.Collections;
using System.Collections.Generic;

namespace Autodesk.Revit.DB
{
    public class ElementSet : IEnumerable
    {
        private readonly List<Element> _elements = new List<Element>();

        public int Size => _elements.Count;

        public bool IsEmpty => _elements.Count == 0;

        /// <summary>Adds the element unless the set holds it already; true when it was added.</summary>
        public bool Insert(Element element)
        {
            if (Contains(element)) return false;
            _elements.Add(element);
            return true;
        }

        public bool Contains(Element element) => _elements.Exists(e => e.Id == element.Id && e.Document == element.Document);

        public void Clear() => _elements.Clear();

        public IEnumerator GetEnumerator() => _elements.GetEnumerator();
    }
}
