// Stand-in for Autodesk.Revit.DB.CurveArrArray (Revit API): a list of curve arrays (loops).
using System.Collections;
using System.Collections.Generic;

namespace Autodesk.Revit.DB
{
    /// <summary>
    /// Keeps loops in append order; get_Item indexes them from zero.
    /// </summary>
    public class CurveArrArray : IEnumerable
    {
        private readonly List<CurveArray> _items = new List<CurveArray>();

        public int Size => _items.Count;

        public bool IsEmpty => _items.Count == 0;

        public void Append(CurveArray curveArray) => _items.Add(curveArray);

        public CurveArray get_Item(int index) => _items[index];

        public IEnumerator GetEnumerator() => _items.GetEnumerator();
    }
}
