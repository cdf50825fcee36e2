// Stand-in for Autodesk.Revit.DB.EdgeArray (Revit API): a loop of edges.
using System.Collections;
using System.Collections.Generic;

namespace Autodesk.Revit.DB
{
    public class EdgeArray : IEnumerable<Edge>
    {
        private readonly List<Edge> _edges = new List<Edge>();

        public int Size => _edges.Count;
        public Edge get_Item(int index) => _edges[index];
        public void Append(Edge edge) => _edges.Add(edge);
        public IEnumerator<Edge> GetEnumerator() => _edges.GetEnumerator();
        IEnumerator IEnumerable.GetEnumerator() => GetEnumerator();
    }
}
