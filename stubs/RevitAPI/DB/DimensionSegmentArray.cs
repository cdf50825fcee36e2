// Stand-in for Autodesk.Revit.DB.DimensionSegmentArray (Revit API): the segments of a dimension.
using System.Collections;
using System.Collections.Generic;

namespace Autodesk.Revit.DB
{
    public class DimensionSegmentArray : IEnumerable
    {
        private readonly List<DimensionSegment> _items;

        internal DimensionSegmentArray(List<DimensionSegment> items)
        {
            _items = items;
        }

        public int Size => _items.Count;

        public bool IsEmpty => _items.Count == 0;

        public DimensionSegment get_Item(int index) => _items[index];

        public IEnumerator GetEnumerator() => _items.GetEnumerator();
    }
}
