// Stand-in for Autodesk.Revit.DB.SolidCurveIntersection (Revit API): the pieces of a curve inside (or
// outside) a solid.
using System.Collections;
using System.Collections.Generic;

namespace Autodesk.Revit.DB
{
    public class SolidCurveIntersection : IEnumerable<Curve>
    {
        private readonly List<Curve> _segments;

        internal SolidCurveIntersection(List<Curve> segments)
        {
            _segments = segments;
        }

        public int SegmentCount => _segments.Count;

        public Curve GetCurveSegment(int index) => _segments[index];

        public IEnumerator<Curve> GetEnumerator() => _segments.GetEnumerator();

        IEnumerator IEnumerable.GetEnumerator() => GetEnumerator();
    }
}
