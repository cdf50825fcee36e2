// Stand-in for Autodesk.Revit.DB.EdgeArrayArray (Revit API): the edge loops of a face.
using System.Collections;
using System.Collections.Generic;

namespace Autodesk.Revit.DB
{
    public class EdgeArrayArray : IEnumerable<EdgeArray>
    {
        private readonly List<EdgeArray> _loops = new List<EdgeArray>();

        public int Size => _loops.Count;
        public EdgeArray get_Item(int index) => _loops[index];
        public void Append(EdgeArray loop) => _loops.Add(loop);
        public IEnumerator<EdgeArray> GetEnumerator() => _loops.GetEnumerator();
        IEnumerator IEnumerable.GetEnumerator() => GetEnumerator();
    }
}
