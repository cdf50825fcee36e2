// Stand-in for Autodesk.Revit.DB.EdgeArray (Revit API): a list of edges, such as one loop of a face.
using System.Collections;
using System.Collections.Generic;

namespace Autodesk.Revit.DB
{
    public class EdgeArray : IEnumerable
    {
        private readonly List<Edge> _items = new List<Edge>();

        public int Size => _items.Count;

        public bool IsEmpty => _items.Count == 0;


        public void Append(Edge edge) => _items.Add(edge);

        public IEnumerator GetEnumerator() => _items.GetEnumerator();
    }
}
