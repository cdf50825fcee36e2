// Stand-in for Autodesk.Revit.DB.EdgeArrayArray (Revit API): the edge loops of a face.
using System.Collections;
using System.Collections.Generic;

namespace Autodesk.Revit.DB
{
    public class EdgeArrayArray : IEnumerable
    {
        private readonly List<EdgeArray> _items = new List<EdgeArray>();

        public int Size => _items.Count;

        public bool IsEmpty => _items.Count == 0;


        public void Append(EdgeArray loop) => _items.Add(loop);

        public IEnumerator GetEnumerator() => _items.GetEnumerator();
    }
}
