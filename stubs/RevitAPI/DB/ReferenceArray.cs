// Stand-in for Autodesk.Revit.DB.ReferenceArray (Revit API): an ordered list of references.
using System.Collections;
using System.Collections.Generic;

namespace Autodesk.Revit.DB
{
    /// <summary>
    /// Keeps references in a list, in the order they are appended or inserted.
    /// </summary>
    public class ReferenceArray : IEnumerable<Reference>
    {
        private readonly List<Reference> _items = new List<Reference>();

        public int Size => _items.Count;

        public bool IsEmpty => _items.Count == 0;

        public void Append(Reference reference) => _items.Add(reference);

        public Reference get_Item(int index) => _items[index];

        public void Insert(Reference reference, int index) => _items.Insert(index, reference);

        public void Clear() => _items.Clear();

        public IEnumerator<Reference> GetEnumerator() => _items.GetEnumerator();

        IEnumerator IEnumerable.GetEnumerator() => _items.GetEnumerator();
    }
}
