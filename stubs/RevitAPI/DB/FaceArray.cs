// Stand-in for Autodesk.Revit.DB.FaceArray (Revit API).
using System.Collections;
using System.Collections.Generic;

namespace Autodesk.Revit.DB
{
    public class FaceArray : IEnumerable
    {
        private readonly List<Face> _faces;

        internal FaceArray(IEnumerable<Face> faces)
        {
            _faces = new List<Face>(faces);
        }

        public FaceArray() : this(new Face[0])
        {
        }

        public int Size => _faces.Count;

        public void Append(Face face) => _faces.Add(face);

        public IEnumerator GetEnumerator() => _faces.GetEnumerator();

        /// <summary>Steps through the faces from the first.</summary>
        public FaceArrayIterator ForwardIterator() => new FaceArrayIterator(_faces.GetEnumerator());
    }
}
