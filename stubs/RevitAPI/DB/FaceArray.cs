// Stand-in for Autodesk.Revit.DB.FaceArray (Revit API): the faces of a solid.
using System.Collections;
using System.Collections.Generic;

namespace Autodesk.Revit.DB
{
    public class FaceArray : IEnumerable<Face>
    {
        private readonly List<Face> _faces = new List<Face>();

        public int Size => _faces.Count;
        public bool IsEmpty => _faces.Count == 0;
        public Face get_Item(int index) => _faces[index];
        public void Append(Face face) => _faces.Add(face);
        public IEnumerator<Face> GetEnumerator() => _faces.GetEnumerator();
        IEnumerator IEnumerable.GetEnumerator() => GetEnumerator();
    }
}
