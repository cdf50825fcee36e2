// Stand-in for Autodesk.Revit.DB.CurveArray (Revit API): an ordered list of curves.
using System.Collections;
using System.Collections.Generic;

namespace Autodesk.Revit.DB
{
    public class CurveArray : IEnumerable
    {
        private readonly List<Curve> _items = new List<Curve>();

        public int Size => _items.Count;

        public void Append(Curve curve) => _items.Add(curve);

        public Curve this[int index]
        {
            get => _items[index];
            set => _items[index] = value;
        }

        public IEnumerator GetEnumerator() => _items.GetEnumerator();
    }
}
