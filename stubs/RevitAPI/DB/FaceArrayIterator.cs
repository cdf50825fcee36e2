// Stand-in for Autodesk.Revit.DB.FaceArrayIterator (Revit API): steps through the faces of a FaceArray.
using System.Collections;

namespace Autodesk.Revit.DB
{
    public class FaceArrayIterator : IEnumerator
    {
        private readonly IEnumerator _faces;

        internal FaceArrayIterator(IEnumerator faces)
        {
            _faces = faces;
        }

        public object Current => _faces.Current;

        public bool MoveNext() => _faces.MoveNext();

        public void Reset() => _faces.Reset();
    }
}
