// Stand-in for Autodesk.Revit.DB.IntersectionResultArray (Revit API): the results of an intersection.
using System.Collections;
using System.Collections.Generic;

namespace Autodesk.Revit.DB
{
    public class IntersectionResultArray : IEnumerable
    {
        private readonly List<IntersectionResult> _items = new List<IntersectionResult>();

        public int Size => _items.Count;
        public bool IsEmpty => _items.Count == 0;

        public IntersectionResult this[int index] => _items[index];

        public void Append(IntersectionResult item) => _items.Add(item);

        public IEnumerator GetEnumerator() => _items.GetEnumerator();
    }
}
